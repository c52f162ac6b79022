using UnityEngine;

namespace CompleteProject
{
    public class EnemyHealth : MonoBehaviour
    {
        public int currentHealth = 100;     // The enemy's health.
        public int scoreValue = 10;         // Added to the player's score when the enemy dies.

        bool isDead;                        // Makes the death, and its score, happen only once.

        public void TakeDamage(int amount, Vector3 hitPoint)
        {
            if (isDead)
            {
                return;
            }

            currentHealth -= amount;

            if (currentHealth <= 0)
            {
                isDead = true;
                ScoreManager.score += scoreValue;
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// The shotgun kills at once, whatever the amount.
        /// </summary>
        public void TakeDamageOneShot(int amount, Vector3 hitPoint)
        {
            TakeDamage(currentHealth, hitPoint);
        }

        /// <summary>
        /// A thunder strike kills at once; OnThunderHit passes 0 as the amount.
        /// </summary>
        public void TakeDamageThunder(int amount, Vector3 hitPoint)
        {
            TakeDamage(currentHealth, hitPoint);
        }
    }
}
