using UnityEngine;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// Attach to a trigger collider; any player collider touching it is reported as hit, with this
/// collider as the source.
/// </summary>
[RequireComponent(typeof(Collider2D))]
public class HitMechanic : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Uses the parent lookup because the touching collider can sit on a child of the player
        // object.
        PlayerController player = collision.GetComponentInParent<PlayerController>();
        if (player)
        {
            player.getHit(GetComponent<Collider2D>());
        }
    }
}
