/*
 * Resets the game level to 1, then loads Level 01 once the legacy networking layer reports a peer
 * with at least one connection.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;

public class getIp : MonoBehaviour {
    private Text showIP;
    private bool isLoaded;

    int Port = 25001;
	
	// Use this for initialization
	void Start () {
        Config.LevelGame = 1;
        isLoaded = false;
	}
	
	// Update is called once per frame
	void Update () {

	    if (Network.peerType != NetworkPeerType.Disconnected && !isLoaded && Network.connections.Length > 0)
        {
            isLoaded = true;
            Application.LoadLevel("Level 01");
        }
	}
}
