/*
 * Moves its parent object in a straight line toward where the player stood when it started. It
 * damages the player by 10 on contact, and destroys the parent on a hit, on arrival or after 3
 * seconds.
 */
using System;
using UnityEngine;
using CompleteProject;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class MonterThunder : MonoBehaviour
{
    private GameObject player;
    private Vector3 positionPlayer;
    private Transform parentTrans;
    private PlayerHealth playerHealth;
    private Boolean isDestroy;

    // Use this for initialization
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerHealth = player.GetComponent<PlayerHealth>();
        positionPlayer = player.transform.position;
        parentTrans = transform.parent;
        Invoke("MyDestroy", 3f);
        isDestroy = false;
    }

    private void MyDestroy()
    {
        if (parentTrans.gameObject != null)
        {
            Destroy(parentTrans.gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player") && !isDestroy)
        {
            // Set before the damage, so a second trigger contact cannot hurt the player again.
            isDestroy = true;
            playerHealth.TakeDamage(10);
            CancelInvoke("MyDestroy");
            MyDestroy();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Steps 0.5 units per frame, whatever the frame time, toward the stored position rather
        // than the player's current one.
        parentTrans.position = Vector3.MoveTowards(parentTrans.position, positionPlayer, 0.5f);

        if (Vector3.Distance(parentTrans.position, positionPlayer) < 0.5f)
        {
            MyDestroy();
        }
    }
}
