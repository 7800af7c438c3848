/*
 * Drives one enemy of three kinds, chosen by TypeOfEnemy. Start sets each kind's health and
 * damage, Update runs a per-kind routine, and the DoDamage overloads take hits until Kill reports
 * the death to GameController.instance. Defend enemies fire four bullets on a fixed interval,
 * Attack enemies alternate a waiting phase with a charge at the player, and Speed enemies get only
 * a push from Start. The Attack routine writes EnemyTypeAttackMultiplier, which GetAttackValue
 * reads, so the damage an Attack enemy deals depends on its current phase.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using  Random = UnityEngine.Random;

public class EnemyBehavior : MonoBehaviour
{
    //=====================================================
    // Health and Move Speed
    //=====================================================
    public float MovementSpeed;

    public int Health;
    //=====================================================
    // Enemy life controlers
    //=====================================================
    public enum EnemyLifestate
    {
        Living, Dying, Dead
    }

    public enum EnemyActionState
    {
        Moving,
        Attacking,
        None
    }
    public EnemyLifestate LifeState = EnemyLifestate.Living;
    public EnemyActionState ActionState = EnemyActionState.Moving;

    //=====================================================
    // Enemy Types
    //=====================================================

    public int AttackDamage;
    /// <summary>
    /// Only the Attack routine writes this, setting 1 while moving and 4 while attacking; the other
    /// kinds keep their assigned value.
    /// </summary>
    public float EnemyTypeAttackMultiplier;

    public enum EnemyType
    {
        Defend, Attack, Speed
    }

    public int GetAttackValue
    {
        // Rounded product: an Attack enemy with AttackDamage 30 gives 30 while Moving and 120
        // while Attacking.
        get { return Mathf.RoundToInt(AttackDamage*EnemyTypeAttackMultiplier); }
    }

    public EnemyType TypeOfEnemy;
    //=====================================================
    // Enemy Turret Type
    //=====================================================
    public GameObject projectile;
    public float TimeBetweenFire;

    //=====================================================
    // Enemy Attack type
    //=====================================================

    private Animator _animator;

    private float _fireTime;
    //=====================================================
    // Audio
    //=====================================================
    public AudioSource audioSource;
    public float MasterVolume;
    public float EffectVolume;

    public AudioClip EnemyDestroyedAudio;
    public AudioClip TurretFireAudio;
    public AudioClip AttackAudio;
    public AudioClip BounceAudio;
    //=====================================================
    // private variables
    //=====================================================
    private float _timer = 0f;


    public float AttackPhaseLength;

    public float FindPhaseLength;

    /// <summary>
    /// Unit direction toward the player, recomputed every Attacking frame and used for the charge
    /// force when that phase ends.
    /// </summary>
    public Vector2 _target;
   
    // Use this for initialization
    void Start()
    {


        
        audioSource = GetComponent<AudioSource>();
        MasterVolume = 1;
        EffectVolume = 1;
        if (TypeOfEnemy == EnemyType.Speed)
        {
            //Sets the velocity in a random direction with a magnitude equal to MovementSpeed
            var dir = new Vector2(UnityEngine.Random.Range(-10,11), UnityEngine.Random.Range(-10,10));
            // If both integer draws come out 0, Normalize leaves a zero vector and the enemy gets
            // no push.
            dir.Normalize();

            // UpdateAI does no work for Speed enemies, so this single force is their only scripted
            // movement.
            gameObject.GetComponent<Rigidbody2D>().AddForce(dir * MovementSpeed);
            Health = 30;
            AttackDamage = 10;
        }

        if (TypeOfEnemy == EnemyType.Attack)
        {
            // Attack enemies start in the Attacking phase, so their first charge comes after
            // AttackPhaseLength rather than FindPhaseLength.
            ActionState = EnemyActionState.Attacking;   
            Health = 20;
            AttackDamage = 30;
            // Only Attack enemies fetch the Animator, and UpdateAI uses it only in the Attack
            // branch.
            _animator = gameObject.GetComponent<Animator>();

        }

        if (TypeOfEnemy == EnemyType.Defend)
        {
            Health = 50;
            AttackDamage = 5;
        }

    }

    void Update()
    {
        UpdateAI();
    }
    
    /// <summary>
    /// Updates the AI
    /// </summary>
    private void UpdateAI()
    {
       
        switch (TypeOfEnemy)
        {
            case EnemyType.Defend:
                _fireTime += Time.deltaTime;
                // _fireTime is reset to 0 rather than reduced, so any overshoot past
                // TimeBetweenFire is dropped.
                if (_fireTime >= TimeBetweenFire)
                {
                    _fireTime = 0;
                    audioSource.PlayOneShot(TurretFireAudio,EffectVolume*MasterVolume);
                    // Direction codes 1 to 4 pair with spawn offsets 0.9 units right, up, left and
                    // down of the enemy.
                    fire(1, new Vector2(0.9f, 0));
                    fire(2, new Vector2(0,0.9f));
                    fire(3, new Vector2(-0.9f, 0));
                    fire(4, new Vector2(0, -0.9f));
                }
                break;
            case EnemyType.Attack:
                _timer += Time.deltaTime;

                if (ActionState == EnemyActionState.Moving)
                {
                    EnemyTypeAttackMultiplier = 1;
                    // Moving phase only waits: after FindPhaseLength it switches to Attacking and
                    // fires the animation trigger.
                    if (_timer >= FindPhaseLength)
                    {
                        ActionState = EnemyActionState.Attacking;
                        _timer = 0;
                        _animator.SetTrigger("EnemyAttack");
                        
                    }
                }
                else if (ActionState == EnemyActionState.Attacking)
                {
                    // The Vector3 difference converts to Vector2, dropping z; the enemy is held
                    // still and keeps re-aiming until AttackPhaseLength elapses.
                    _target = GameController.instance.PlayerPosition() - transform.position;
                    _target.Normalize();
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    EnemyTypeAttackMultiplier = 4;

                    if (_timer >= AttackPhaseLength)
                    {
                        ActionState = EnemyActionState.Moving;
                        // The charge is one force of MovementSpeed along the last aimed direction,
                        // applied as the phase flips back to Moving.
                        GetComponent<Rigidbody2D>().AddForce(_target*MovementSpeed);
                        _timer = 0;
                    }
                }

                break;
            case EnemyType.Speed:
                break;
            default:
                break;

        }
    }

    private void CheckHealth()
    {
        if (Health <= 0)
        {
            Dying();
        }
    }
    private void Dying()
    {
        LifeState = EnemyLifestate.Dying;
    }

    void Kill()
    {
        // Stops a second lethal hit in the same frame, before Destroy takes effect, from reporting
        // the death twice.
        if (LifeState == EnemyLifestate.Dead)
        {
            return;
        }
        LifeState = EnemyLifestate.Dead;
        GameController.instance.PlayEnemyDeathSound();
        // This decrement is how GameController sees the wave cleared and starts the next one.
        GameController.instance.ReduceEnemyCount();
        GameController.instance.DropLoot(transform.position);
        Destroy(gameObject);
    }

    public void DoDamage(int amount)
    {
        Health -= amount;
        if (Health <= 0)
        {
            Kill();
        }
    }

    public bool DoDamage(int amount, PlayerBehaviour.ShiftType shiftType)
    {
        
        bool doesDamage=false;
        // Each kind takes damage from one player shift only: Defend from Speed, Attack from
        // Defend, Speed from Attack; the return tells the caller whether the hit counted.
        switch (TypeOfEnemy)
        {
            case EnemyType.Defend:
                if (shiftType == PlayerBehaviour.ShiftType.Speed)
                {
                    Health -= amount;
                    doesDamage = true;
                }
                break;
            case EnemyType.Attack:
                if (shiftType == PlayerBehaviour.ShiftType.Defend)
                {
                    Health -= amount;
                    doesDamage = true;
                }
                break;
            case EnemyType.Speed:
                if (shiftType == PlayerBehaviour.ShiftType.Attack)
                {
                    Health -= amount;
                    doesDamage = true;
                }
                break;
        }

        // Health is checked even when no damage was taken, so an enemy already at 0 or below dies
        // here.
        if (Health <= 0)
        {
            Kill();
        }
        return doesDamage;
    }

    void OnCollisionEnter2D(Collision2D col)
    {
       
        // Any collision with something not tagged Projectile ends an Attack enemy's charge by
        // zeroing its velocity.
        if (TypeOfEnemy == EnemyType.Attack && !col.gameObject.CompareTag("Projectile"))
        {
            gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
        
    }
    
    void fire(int direction, Vector3 offset)
    {
        GameObject bullet = (GameObject)Instantiate(projectile, transform.position+offset, Quaternion.identity);
        // The bullet receives its direction code through BulletBehavior.Fire.
        bullet.GetComponent<BulletBehavior>().Fire(direction);
    }
}
