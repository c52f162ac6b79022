/*
 * Destroys its parent 3 seconds after start, and passes thunder damage to anything entering its
 * trigger on a layer in valueLayer.
 */
using System;
using UnityEngine;
using CompleteProject;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class OnThunderHit : MonoBehaviour
{
    public LayerMask valueLayer;

	// Use this for initialization
	void Start () {
        Destroy(transform.parent.gameObject,3);
	}

    void OnTriggerEnter(Collider other)
    {
        // An object on layer 8 passes when mask bit 256 is set.
        if (((valueLayer.value & 1 << other.gameObject.layer) == 1 << other.gameObject.layer))
        {
           other.GetComponent<EnemyHealth>().TakeDamageThunder(0, transform.position);
        }
    }
}
