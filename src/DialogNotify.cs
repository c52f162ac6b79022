/*
 * Shows a fading status text through static methods, so other scripts can call it without a
 * reference. Start must run first, because it stores the Text component and its colour in the
 * shared fields. Update then lowers alpha each frame, and holds it at 3 while loading is on.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;

public class DialogNotify : MonoBehaviour {
    private static Text mText;
    private Color oldColor;

    private static bool isLoading;

	// Use this for initialization
	void Start () {
        alpha = 0;
        isLoading = false;
        mText = this.GetComponent<Text>();
        oldColor = mText.color;
	}

    private static float alpha = 0;

    public static void showDialogConnectionFail()
    {
        mText.text = "Loading...";
        // 3 / 0.005 gives 600 Update frames before the text reaches zero alpha.
        alpha = 3;
    }

    public static void showDialogLoading()
    {
        isLoading = true;
		mText.text = "Loading...";
        alpha = 3;
    }

    public static void hideDialogLoading()
    {
        isLoading = false;
    }
    

	// Update is called once per frame
	void Update () {
	    
        if (isLoading)
        {
            alpha = 3;
        }

        if (alpha > 0)
        {
            alpha -= 0.005f;
            mText.color = new Color(oldColor.r,oldColor.g,oldColor.b,alpha);
        }

	}
}
