/*
 * Fills a score screen from saved preferences and posts a story to Google through the Soomla
 * profile library. If the user is already logged in, shareGooglePlus posts at once. Otherwise it
 * starts a login, and resultGooglePlus posts when the login finishes.
 */
using System;
using UnityEngine;
using Soomla.Profile;
using UnityEngine.UI;

public class ShareScoreToServer : MonoBehaviour
{
    public Text textName;
    public InputField inputF;

    public Text textPlaceHolder;

    public Text textLoading;
    public Text textYourScore;
    public Text textYourLevel;
    private float alphaLoading;
    private Color colorLoading;
    private Boolean hasResult;
    private float realTimeLoading;

    private string username;

    // Use this for initialization
    void Start()
    {
        Input.multiTouchEnabled = false;

        // Reads the best score that LevelManager saves under Config.KEY_SCORE, and the "LEVEL"
        // key. Both show 0 if never saved.
        textYourScore.text = "Your Score: " + PlayerPrefs.GetInt(Config.KEY_SCORE, 0);
        textYourLevel.text = "Your Level: " + PlayerPrefs.GetInt("LEVEL", 0);

        // A saved name that is not blank after trimming is shown in the placeholder and locks the
        // input field; otherwise the field stays editable.
        username = PlayerPrefs.GetString("USERNAME", string.Empty);

        if (username.Trim().Length > 0)
        {
            textPlaceHolder.text = username;
            inputF.enabled = false;
        }
        else
        {
            inputF.enabled = true;
        }

        hasResult = false;

        // textLoading may be left unassigned; its colour is read only when it is set.
        if (textLoading != null)
        {
            colorLoading = textLoading.color;
        }
        hasResult = true;
        alphaLoading = 0;
    }

    public void shareGooglePlus()
    {

        if (SoomlaProfile.IsLoggedIn(Provider.GOOGLE))
        {
            
            SoomlaProfile.UpdateStory(Provider.GOOGLE, "Wanna walk with me on Conrridor Evil VR by Google Cardboard?\n#googlecardboard #vr #virtualreality #milelix", "Conrridor Evil", "Conrridor Evil","Conrridor Evil", "https://play.google.com/store/apps/details?id=com.milelix.play.corridorevilvr", "http://play.milelix.example/conrridor-evil-vr/images/appicon.png", string.Empty, null);
        }
        else
        {
            
            // Login is started before the handler is attached, and the handler reacts only to
            // events raised after it is added.
            SoomlaProfile.Login(Provider.GOOGLE);
            // Removed first, so that repeated presses leave one handler.
            ProfileEvents.OnLoginFinished -= resultGooglePlus;
            ProfileEvents.OnLoginFinished += resultGooglePlus;
        }
    }

    public void resultGooglePlus(UserProfile profile, string str)
    {
        // A press posts once, on the first login that finishes.
        ProfileEvents.OnLoginFinished -= resultGooglePlus;
        // Checks the login again, so a finished login that left the user logged out posts nothing.
        if (SoomlaProfile.IsLoggedIn(Provider.GOOGLE))
        {
            // Uses its own message, link and image, not those of the direct post in
            // shareGooglePlus.
            SoomlaProfile.UpdateStory(Provider.GOOGLE, "Wanna walk with me on conrridor evil?", "Conrridor Evil", "Conrridor Evil", "Conrridor Evil", "http://blog.soom.la/2014/08/congratulations-soomla-is-2-years-young.html", "http://blog.soom.la/wp-content/uploads/2014/07/Birthday-bot-300x300.png", string.Empty, null);
        }
    }
}
