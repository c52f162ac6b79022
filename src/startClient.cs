/*
 * Runs the start screen: it shows the saved high score, resets the level, initializes the Soomla
 * profile library, starts the game and shares to Google. A share posts at once when logged in, or
 * after login through resultGooglePlus. The finish and fail handlers then stop the loading state
 * in DialogNotify and unhook themselves.
 */
using UnityEngine;
using Soomla.Profile;
using UnityEngine.UI;

public class startClient : MonoBehaviour
{
    public Text highScore;
    private bool isLoaded;

    private bool isShowPopup;

    // Use this for initialization
    void Start()
    {
        // Reads the best score that LevelManager writes under the same key, or 0 if none is saved.
        highScore.text = "High Score: " + PlayerPrefs.GetInt(Config.KEY_SCORE, 0);
        Config.LevelGame = 1;
        isShowPopup = false;
        isLoaded = false;
        SoomlaProfile.Initialize();
    }

    public void startGame()
    {
        // Only the first press loads the level and shows the notice; isShowPopup then stays true
        // for this screen.
        if (!isShowPopup)
        {
			Application.LoadLevel("Level 01");
            // DialogNotify's static methods use the Text it stores in its own Start, so a
            // DialogNotify must have run Start first.
            showDiallog();
        }

        isShowPopup = true;
    }

    public void showDiallog()
    {
        DialogNotify.showDialogConnectionFail();
    }


    public void shareGooglePlus()
    {
        if (SoomlaProfile.IsLoggedIn(Provider.GOOGLE))
        {
            
            // Both handlers are added before posting, so whichever outcome is reported removes the
            // pair.
            ProfileEvents.OnSocialActionFinished += onfinishShare;
            ProfileEvents.OnSocialActionFailed += onfaileShare;
            
            SoomlaProfile.UpdateStory(Provider.GOOGLE, "Run! And fight with me in Nightmares VR by Google Cardboard?\n#googlecardboard #vr #virtualreality #milelix", "Nightmares VR", "Nightmares VR", "Nightmares VR", "https://play.google.com/store/apps/details?id=com.milelix.nightmarefreehead", "http://play.milelix.example/nightmares-vr/assets/images/nightmares-freehead.jpg", string.Empty, null);
        }
        else
        {
            
            SoomlaProfile.Login(Provider.GOOGLE);
            // Posting continues in resultGooglePlus once the login event arrives. It is removed
            // first, so that repeated presses leave one handler.
            ProfileEvents.OnLoginFinished -= resultGooglePlus;
            ProfileEvents.OnLoginFinished += resultGooglePlus;
        }
    }

    /// <summary>
    /// Both callbacks ignore their arguments, stop the loading message and remove both handlers.
    /// </summary>
    public void onfinishShare(Provider pro, SocialActionType type, string str)
    {
		// Only clears the loading flag, so the text then fades from its current alpha instead of
		// vanishing.
		DialogNotify.hideDialogLoading ();
        ProfileEvents.OnSocialActionFinished -= onfinishShare;
        ProfileEvents.OnSocialActionFailed -= onfaileShare;
    }

    public void onfaileShare(Provider pro, SocialActionType type, string str, string error)
    {
		DialogNotify.hideDialogLoading ();
        ProfileEvents.OnSocialActionFinished -= onfinishShare;
        ProfileEvents.OnSocialActionFailed -= onfaileShare;
    }

    public void resultGooglePlus(UserProfile profile, string str)
    {
        // A press posts once, on the first login that finishes.
        ProfileEvents.OnLoginFinished -= resultGooglePlus;
        // Posts only if the provider reports a login, with the same content as shareGooglePlus.
        if (SoomlaProfile.IsLoggedIn(Provider.GOOGLE))
        {

            ProfileEvents.OnSocialActionFinished += onfinishShare;
            ProfileEvents.OnSocialActionFailed += onfaileShare;
            
            SoomlaProfile.UpdateStory(Provider.GOOGLE, "Run! And fight with me in Nightmares VR by Google Cardboard?\n#googlecardboard #vr #virtualreality #milelix", "Nightmares VR", "Nightmares VR", "Nightmares VR", "https://play.google.com/store/apps/details?id=com.milelix.nightmarefreehead", "http://play.milelix.example/nightmares-vr/assets/images/nightmares-freehead.jpg", string.Empty, null);
        }
    }

}
