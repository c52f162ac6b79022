/*
 * Drives a status text and the scene's fog and lighting. It fades messages such as the level
 * number and switches between a dark foggy mode and the normal ambient light. While a countdown
 * runs, it counts up seconds, then stores the best score and loads the start screen. Static state
 * lets ChangeEviromentDark and ChangeEviromentNormal be called without an instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class LevelManager : MonoBehaviour
{
    private Text text;

    private static Color normalColorAmbient;

    // Use this for initialization
    void Start()
    {
        stopGame = false;
        alphaDark = 0;
        progressBackHome = false;
        countDown = 0;
        // Captured before ChangeEviromentNormal runs, since that method restores the ambient light
        // from this value.
        normalColorAmbient = RenderSettings.ambientLight;
        text = this.GetComponent<Text>();
        text.text = "Level: " + Config.LevelGame;

        ChangeEviromentNormal();
    }

    private float alpha = 1;

    public void showLevel()
    {
        alpha = 1;
        text.text = "Level: " + Config.LevelGame;
    }

    public void showAmmorEmpty()
    {
        alpha = 1;
        text.text = "Ammo Empty!!!";
    }

    private static float alphaDark = 0;

    private static Boolean isDarkEnviroment;

    public Boolean progressBackHome;
    /// <summary>
    /// Set to Time.time on every frame without a countdown, so the countdown measures from the
    /// frame it began.
    /// </summary>
    private float countDown;

    public void showCountDown()
    {
        progressBackHome = true;
        alpha = 1;
        text.color = new Color(1, 0, 0, alpha);
    }

    public void hideCountDown()
    {
        progressBackHome = false;
    }

    private Boolean stopGame;

    // Update is called once per frame
    void Update()
    {
        if (progressBackHome)
        {
            float time = Time.time - countDown;
            // Shows whole seconds plus one: after 0.4 s it reads 1, after 2.5 s it reads 3.
            text.text = ((int)time + 1) + string.Empty;

            if (time > 2 && !stopGame)
            {
                // Guards the save and scene load so they happen once, even though Update keeps
                // running until the load takes effect.
                stopGame = true;

                int topScore = PlayerPrefs.GetInt(Config.KEY_SCORE, 0);

                if(ScoreManager.score > topScore)
                {
                    PlayerPrefs.SetInt(Config.KEY_SCORE, ScoreManager.score);
                }

				GameObject.Find ("CardboardMain").GetComponent<Cardboard>().TapIsTrigger = false;
                    Application.LoadLevel("StartScreenMobile");
            }

        }
        else
        {
            countDown = Time.time;

            if (alpha > 0)
            {
                alpha -= 0.01f;
                text.color = new Color(1, 1, 1, alpha);
            }


            if (isDarkEnviroment)
            {

                // Fog density climbs 0.01 per frame to about 0.3 while dark and falls back toward
                // 0 otherwise; it only changes on frames with no countdown.
                if (alphaDark < 0.3f)
                {
                    alphaDark += 0.01f;

                    RenderSettings.fogDensity = alphaDark;
                }
            }
            else
            {
                if (alphaDark > 0)
                {
                    alphaDark -= 0.01f;
                    RenderSettings.fogDensity = alphaDark;
                }
            }
        }
    }

    public static void ChangeEviromentDark()
    {
        GameObject.Find("LightGun").light.enabled = true;

        isDarkEnviroment = true;
        RenderSettings.fog = true;
        RenderSettings.ambientLight = new Color(0, 0, 0, 1);
    }

    public static void ChangeEviromentNormal()
    {
        GameObject.Find("LightGun").light.enabled = false;
        isDarkEnviroment = false;
        RenderSettings.fog = false;
        RenderSettings.ambientLight = normalColorAmbient;
    }
}
