/*
 * Heals a living player on touch: a Player-tagged collider that isn't dying spawns the effect,
 * gets PickupPotion called and removes the pickup.
 */
using UnityEngine;

public class HealthPickupBehaviour : MonoBehaviour
{
    public ParticleSystem DeathParticleSystem;

    public void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.CompareTag("Player") 
            && col.gameObject.GetComponent<PlayerBehaviour>().PlayerActionState != PlayerBehaviour.ActionState.Dying)
        {
            Instantiate(DeathParticleSystem, transform.position, Quaternion.identity);
            col.gameObject.GetComponent<PlayerBehaviour>().PickupPotion();
            Destroy(gameObject);
        }
    }
	
}
