using UnityEngine;
using UnityEngine.UI; // Required when using UI elements.

public class ScoreManager : MonoBehaviour
{
    /// <summary>
    /// Static so other scripts add points directly. It is reset to zero whenever an object with
    /// this script awakes.
    /// </summary>
    public static int score;        // The player's score.

    Text text;                      // Reference to the Text component.

    void Awake()
    {
        text = GetComponent<Text>();
        score = 0;
    }

    void Update()
    {
        text.text = "Score: " + score;
    }
}
