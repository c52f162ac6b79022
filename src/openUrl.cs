using UnityEngine;

public class openUrl : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {

       
	}

    public void openWeb()
    {
        Application.OpenURL("http://play.milelix.example/nightmares");
    }
}
