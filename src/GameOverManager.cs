using UnityEngine;

public class GameOverManager : MonoBehaviour
{
    public PlayerHealth playerHealth;       // Reference to the player's health.

    Animator anim;                          // Reference to the animator component.

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void Update()
    {

        // This runs every frame while health is zero or below, so the trigger is set again and
        // again.
        if (playerHealth.currentHealth <= 0)
        {
            anim.SetTrigger("GameOver");
        }
    }
}
