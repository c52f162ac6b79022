/*
 * Each frame sets this object's NavMeshAgent destination to the current position of the object
 * tagged Player.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    Transform player;

    NavMeshAgent nav;

    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        nav = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        nav.SetDestination(player.position);
    }
}
