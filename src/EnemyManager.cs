using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    public PlayerHealth playerHealth;       // Reference to the player's heatlh.
    public GameObject enemy;                // The enemy prefab to be spawned.
    public Transform[] spawnPoints;         // An array of the spawn points this enemy can spawn from.
	public float spawnTime = 3f;            // How long between each spawn.

    void Start()
    {
        // With the default 3, spawns happen at 3 s, 6 s, 9 s and so on.
        InvokeRepeating("Spawn", spawnTime, spawnTime);
    }

    void Spawn()
    {
        // InvokeRepeating keeps firing after death, so this stops spawning once health reaches
        // zero.
        if (playerHealth.currentHealth <= 0f)
        {
            return;
        }
        // The integer Range excludes its max, so the index stays inside spawnPoints. An empty
        // array throws here.
        int spawnPointIndex = Random.Range(0, spawnPoints.Length);

        Instantiate(enemy, spawnPoints[spawnPointIndex].position, spawnPoints[spawnPointIndex].rotation);  
    }
}
