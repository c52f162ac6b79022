using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    public int currentHealth = 100;         // The player's health; at 0 or below the game is over.

    public void TakeDamage(int amount)
    {
        currentHealth -= amount;
    }
}
