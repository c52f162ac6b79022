/*
 * Fades two images and two texts together from opaque white to transparent, once, after the scene
 * starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowIntro : MonoBehaviour {

    private float mAlpha;

    public Image mImageIntro;
    public Text mTextIntro;

    public Image mImageIntro1;
    public Text mTextIntro1;

    private Color mColor;

	// Use this for initialization
	void Start () {
        mAlpha = 1;
        mColor = new Color(1,1,1,1);
	}

    void FixedUpdate()
    {
        if (mAlpha > 0)
        {
            // Takes 200 fixed steps to reach zero; at the default 0.02 s step, that is about 4
            // seconds.
            mAlpha -= 0.005f;

            mColor.a = mAlpha;

            mImageIntro.color = mColor;
            mImageIntro1.color = mColor;
            mTextIntro1.color = mColor;
            mTextIntro.color = mColor;
        }
    }
}
