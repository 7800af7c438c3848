/*
 * Damages enemies touching the player's attack trigger: it requires an Enemy tag and a
 * PlayerBehaviour on this object or a parent in the Attacking state, then calls DoDamage with the
 * player's damage and shape-shift type and shakes the camera.
 */
using UnityEngine;

public class PlayerAttackTriggerBehaviour : MonoBehaviour
{

    public ParticleSystem HitEnemyPS;
    public ParticleSystem SuccessfullHitPS;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        Attack(col);
    }
    /// <summary>
    /// Stay also attacks, so an overlap that persists hits again on each physics step while
    /// Attacking lasts.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
        Attack(col);
    }


    void Attack(Collider2D col)
    {
        if (col.gameObject.tag.Contains("Enemy"))
        {
            PlayerBehaviour playerBehaviour = GetComponentInParent<PlayerBehaviour>();
            if (playerBehaviour != null)
            {
                if (playerBehaviour.PlayerActionState == PlayerBehaviour.ActionState.Attacking)
                {
                    bool successful = col.gameObject.GetComponent<EnemyBehavior>().DoDamage(playerBehaviour.AttackDamage,
                        playerBehaviour.PlayerShapeShiftType);
                    if (successful)
                    {
                        GameController.instance.ShakeCamera(0.03f, 0.3f);
                    }
                    else
                    {
                        GameController.instance.ShakeCamera(0.03f, 0.3f);
                        // The effect spawns halfway between this trigger and the enemy, e.g. at
                        // (1,0) for positions (0,0) and (2,0).
                        Instantiate(HitEnemyPS, transform.position + (col.transform.position - transform.position) * 0.5f, Quaternion.identity);
                    }
                }

            }
        }
    }
}
