using UnityEngine;
using UnityEngine.UI;

public class PlayerBehaviour : MonoBehaviour {

	public float MovementSpeed;					// Player movement speed
	public float ShiftAttackMultiplier;			// Player shapeshift attack multiplier
	public float ShiftSpeedMultiplier;			// Player shapeshift speed multiplier
	public float ShiftDefendMultiplier;			// Player shapeshift defend multiplier
	public int Health;							// Player health value
	public int Stamina;							// Player stamina value
	public int AttackDamage;					// Base player attack damage
	public int Talisman;						// Player current number of talismans
	public int Potions;							// Player current number of potions

	public ShiftType PlayerShapeShiftType;		// Player's current shapeshift type
	public PlayerState PlayerLifeState;			// Player's current survival state
	public ActionState PlayerActionState; 		// Player's current action state

	private int _selectedTalisman;				// Player currently selected talisman
	/// <summary>
	/// Both talisman fields count from 1: ShiftType value + 1, so Attack = 1, Defend = 2, Speed =
	/// 3.
	/// </summary>
	private int _currentForm;					// Player's currently active form determinging shift mode

	// Particle Systems
	public ParticleSystem HitEnemy;				// Player to enemy hit particle system                
	public ParticleSystem ShiftSpeedPS;			// Player active shift speed particle system
	public ParticleSystem ShiftAttackPS;		// Player active shift attack particle system
	public ParticleSystem ShiftDefensePS;		// Player active shift defense particle system
	public ParticleSystem DeathPS;				// Player death particle system

	private Animator _animator;				// Link to animation controller

	public float MasterVolume;
	public float EffectVolume;

	private AudioSource audioSource;

	// Audio pickups
	public AudioClip ShapeShiftAudio;
	public AudioClip SpinAttackAudio;
	public AudioClip CantUseAudio;
	public AudioClip ClickAudio;
	public AudioClip HealthPickup;
	public AudioClip DamageDoneAudio;
	public AudioClip SpeedAudio;
	public AudioClip DefenseAttackAudio;

	#region States

	public enum ShiftType
	{
		Attack,		// Form sword to wand
		Defend,		// Form sword to shield
		Speed,		// Form sword to boot
	}

	public enum PlayerState
	{
		Alive = 0,		// Player is alive
		Dead = 1		// Player is dead
	}


	public enum ActionState
	{
		Moving = 0,		// Player is moving
		Attacking = 1,	// Player is attacking
		Defending = 2,	// Player is defending
		Shifting = 3,	// Player is currently shapeshifting
		None = 4,		// No action
		Dying = 5		// Player is currently in dying animation
	}

	#endregion

	private float _staminaRefillTimer;
	private float _staminaRefillInterval = 0.2f;

	private bool qPressed;

	public int GetAttackValue
	{
		get { return Mathf.RoundToInt(AttackDamage*ShiftAttackMultiplier); }
	}

	void Start () 
	{
		_animator = GetComponent<Animator>();

		// Starting selection and current form are equal, so pressing shift before changing the
		// talisman does nothing and costs no stamina.
		_selectedTalisman = (int)ShiftType.Attack + 1;

		PlayerLifeState = PlayerState.Alive;
		Health = 100;
		Stamina = 100;
		AttackDamage = 10;
		_currentForm = _selectedTalisman;

		// Uses whatever PlayerShapeShiftType holds at start, Attack unless set otherwise, so the
		// multipliers match the starting form.
		SetShapeModifiers();

		MasterVolume = 1f;
		EffectVolume = 1f;

		audioSource = GetComponent<AudioSource>();

		GameController.instance.TalismanSelection = _selectedTalisman;
	}
	
	void Update() 
	{
		ActionInput();
		_staminaRefillTimer += Time.deltaTime;

		if(PlayerActionState == ActionState.Attacking)
		{
			// The attack locks movement and other actions for about the 1 s set in PlayerAttack,
			// then returns to None.
			if(_attackTimer >= 0)
			{
				_attackTimer -= Time.deltaTime;
			}
			else
			{
				PlayerActionState = ActionState.None;
			}
		}

		if(PlayerActionState != ActionState.Dying && Health <= 0)
		{
			// In the tutorial the player cannot die; health is held at 1 instead.
			if(GameController.instance.IsTutorial)
			{
				Health = 1;
			}
			else
			{
				Dying();
			}
		}

		// One stamina point every 0.2 s is 5 per second, so refilling from 0 to 100 takes 20 s.
		if(_staminaRefillTimer >= _staminaRefillInterval)
		{
			_staminaRefillTimer = 0;
			Stamina ++;
			Stamina = Mathf.Clamp(Stamina, 0, 100);
		}
	}

	void FixedUpdate()
	{
		PlayerMovement();
	}

	#region Action and Movement Methods

	// Controls player movement
	private void PlayerMovement()
	{
		if(PlayerActionState != ActionState.Shifting &&
		   PlayerActionState != ActionState.Attacking &&
		   PlayerActionState != ActionState.Dying)
		{
			var move = Vector2.zero;
			move.x = Input.GetAxis("Horizontal");
			move.y = Input.GetAxis("Vertical");
			// Scaled by fixedDeltaTime, so MovementSpeed 100 in Speed form (x2) at a 0.02 s step
			// gives 4 units/s at full input.
			GetComponent<Rigidbody2D>().velocity = move * MovementSpeed * ShiftSpeedMultiplier * Time.fixedDeltaTime;
		}
	}

	// Constrols player actions
	private void ActionInput()
	{
		if(!GameController.instance.IsTutorial)
		{
			// Change selected talisman
			if(Input.GetButtonDown("ActionOne"))
			{
				_selectedTalisman ++;
				audioSource.PlayOneShot(ClickAudio, (EffectVolume*MasterVolume));
				// Wraps the 1-based selection: 1 → 2 → 3 → 1.
				if(_selectedTalisman > (int)ShiftType.Speed + 1)
				{
					_selectedTalisman = (int)ShiftType.Attack + 1;
				}

				GameController.instance.TalismanSelection = _selectedTalisman;
			}

			if(PlayerActionState != ActionState.Dying && PlayerActionState != ActionState.Attacking &&
			   PlayerActionState != ActionState.Shifting)
			{
				// Shapeshift
				if(Input.GetButtonDown("ActionTwo"))
				{
					// Outside the tutorial a shift needs 30 stamina; the talisman count is not
					// checked here.
					if(Stamina >= 30)
					{
						UseTalisman();
					}
					else
					{
						audioSource.PlayOneShot(CantUseAudio, (EffectVolume*MasterVolume));
					}
				}

				// Player attack
				if(PlayerActionState != ActionState.Attacking && Input.GetButtonDown("ActionFour") && Stamina >= 10)
				{
					PlayerAttack();
				}
			}
		}
		else
		{
			// Stage 2 allows only attacking.
			if(GameController.instance.TutorialStage == 2)
			{
				if(PlayerActionState != ActionState.Attacking && Input.GetButtonDown("ActionFour") && Stamina >= 10)
				{
					PlayerAttack();
				}
			}
			else if(GameController.instance.TutorialStage == 4)
			{
				// qPressed lets the talisman cycle only once during this stage.
				if(!qPressed && Input.GetButtonDown("ActionOne"))
				{
					_selectedTalisman ++;
					audioSource.PlayOneShot(ClickAudio, (EffectVolume*MasterVolume));
					if(_selectedTalisman > (int)ShiftType.Speed + 1)
					{
						_selectedTalisman = (int)ShiftType.Attack + 1;
					}
					
					GameController.instance.TalismanSelection = _selectedTalisman;
					qPressed = true;
				}

				if(Input.GetButtonDown("ActionTwo"))
				{
					if(Talisman > 0 && Stamina >= 30)
					{
						UseTalisman();
					}
					else
					{
						audioSource.PlayOneShot(CantUseAudio, (EffectVolume*MasterVolume));
					}

					// Any shift press moves the tutorial on, whether or not the shift succeeded.
					GameController.instance.IncreaseTutorialStage();
				}
			}
			else
			{
				// Change selected talisman
				if(Input.GetButtonDown("ActionOne"))
				{
					_selectedTalisman ++;
					audioSource.PlayOneShot(ClickAudio, (EffectVolume*MasterVolume));
					if(_selectedTalisman > (int)ShiftType.Speed + 1)
					{
						_selectedTalisman = (int)ShiftType.Attack + 1;
					}
				
					GameController.instance.TalismanSelection = _selectedTalisman;
				}

				if(PlayerActionState != ActionState.Dying && PlayerActionState != ActionState.Attacking &&
				   PlayerActionState != ActionState.Shifting)
				{
					// Shapeshift
					if(Input.GetButtonDown("ActionTwo"))
					{
						if(Talisman > 0 && Stamina >= 30)
						{
							UseTalisman();
						}
						else
						{
							audioSource.PlayOneShot(CantUseAudio, (EffectVolume*MasterVolume));
						}
					}

					// Player potion usage
					if(Input.GetButtonDown("ActionThree") && Potions > 0)
					{
						UsePotion();
					}
				
					// Player attack
					if(PlayerActionState != ActionState.Attacking && Input.GetButtonDown("ActionFour") && Stamina >= 10)
					{
						PlayerAttack();
					}
				}
			}
		}
	}

	// Handles the player attack method
	private float _attackTimer;
	private void PlayerAttack()
	{
		_attackTimer = 1f;
		PlayerActionState = ActionState.Attacking;
		Stamina -= 10;
		switch(PlayerShapeShiftType)
		{
			case ShiftType.Attack:
				_animator.SetTrigger("AFormAttack");
				audioSource.PlayOneShot(SpinAttackAudio, (EffectVolume*MasterVolume));
				break;
			
			case ShiftType.Defend:
				_animator.SetTrigger("DFormAttack");
				audioSource.PlayOneShot(DefenseAttackAudio, (EffectVolume*MasterVolume));
				break;
			
			case ShiftType.Speed:
				_animator.SetTrigger("SFormAttack");
				audioSource.PlayOneShot(SpeedAudio, (EffectVolume*MasterVolume));
				break;

			default:
				break;
		}

	}
	#endregion

	#region Player Shapeshift Methods

	// Shapeshifts the player to a new type
	public void ShapeShift()
	{
		if(_currentForm != _selectedTalisman)
		{
			PlayerActionState = ActionState.Shifting;
			// Same 30 stamina as the check in ActionInput; lowering one without the other lets
			// stamina go negative.
			Stamina -= 30;
			GameController.instance.ShakeCamera(0.03f, 0.4f);
			audioSource.PlayOneShot(ShapeShiftAudio, (EffectVolume*MasterVolume));
			switch(_selectedTalisman)
			{
				case (int)ShiftType.Attack + 1:
					PlayerShapeShiftType = ShiftType.Attack;
					_animator.SetTrigger("ShapeShiftAttack");
					// Stop before Play restarts the effect even if it is still running from an
					// earlier shift.
					ShiftAttackPS.Stop();
					ShiftAttackPS.Play();
					break;
				
				case (int)ShiftType.Defend + 1:
					PlayerShapeShiftType = ShiftType.Defend;
					_animator.SetTrigger("ShapeShiftDefend");
					ShiftDefensePS.Stop();
					ShiftDefensePS.Play();
					break;
				
				case (int)ShiftType.Speed + 1:
					PlayerShapeShiftType = ShiftType.Speed;
					_animator.SetTrigger("ShapeShiftSpeed");
					ShiftSpeedPS.Stop();
					ShiftSpeedPS.Play();
					break;
				
				default:
					break;
			}

			SetShapeModifiers();

			// Shifting is set back to None before this method returns.
			PlayerActionState = ActionState.None;
			// Recording the form here makes a repeat shift into the same form a no-op.
			_currentForm = _selectedTalisman;
		}
	}

	// Sets the player's modifiers to match the talisman type
	private void SetShapeModifiers()
	{
		// Attack stays 1 in every form. The defend value scales incoming damage, so a 20-point hit
		// costs 10 in Attack form, 14 in Defend and 20 in Speed.
		switch(PlayerShapeShiftType)
		{
			case ShiftType.Attack:
				ShiftAttackMultiplier = 1;
				ShiftDefendMultiplier = 0.5f;
				ShiftSpeedMultiplier = 1;
				break;
			case ShiftType.Defend:
				ShiftAttackMultiplier = 1;
				ShiftSpeedMultiplier = 0.5f;
				ShiftDefendMultiplier = 0.7f;
				break;
			case ShiftType.Speed:
				ShiftAttackMultiplier = 1;
				ShiftDefendMultiplier = 1;
				ShiftSpeedMultiplier = 2;
				break;
			default:
				break;
		}
	}

	// Symbolizes the player death method
	public void Dying()
	{
		PlayerActionState = ActionState.Dying;
		GameController.instance.PlayPlayerDeathSound();
		// The effect is a separate object, so it outlives the player destroyed below.
		var ps = (ParticleSystem)Instantiate(DeathPS, transform.position, Quaternion.identity);
		switch(PlayerShapeShiftType)
		{
			case ShiftType.Attack:
				ps.startColor = Color.red;
				break;
			
			case ShiftType.Defend:
				ps.startColor = Color.green;
				break;
			
			case ShiftType.Speed:
				ps.startColor = Color.yellow;
				break;

			default:
				break;
		}

		// Destroy takes effect at the end of the frame, so GameOver still runs with this object in
		// place.
		Destroy(gameObject);
		GameController.instance.GameOver();
	}

	// Take damage and reduce health value by damage amount
	public void TakeDamage(int damage)
	{
		// RoundToInt rounds halves to even: a 5-point projectile in Attack form gives 2.5, which
		// becomes 2.
		Health -= Mathf.RoundToInt(damage*ShiftDefendMultiplier);
		Health = Mathf.Clamp(Health, 0, 100);
	}
	#endregion

	#region Pickup Methods

	// Uses a talisman for a different shapeshift type
	public void UseTalisman()
	{
		if(PlayerActionState != ActionState.Dying)
		{
			ShapeShift();
		}
	}

	// Uses a potion to restore health
	public void UsePotion()
	{
		Health = Mathf.Clamp(Health+25, 0, 100);
		audioSource.PlayOneShot(HealthPickup, (EffectVolume*MasterVolume));
	}

	// Called when a talisman is autoequipped
	public void PickupTalisman()
	{
		Talisman ++;
	}

	// Called when a potion is picked up
	public void PickupPotion()
	{
		// Picking up a potion heals at once; the Potions count is not changed.
		UsePotion();
	}
	#endregion

	// Called when the player has contact with a damaging body
	void OnCollisionEnter2D(Collision2D col)
	{
		// Any tag containing "Enemy" matches. Contact while attacking deals no damage and causes
		// no knockback.
		if(col.gameObject.tag.Contains("Enemy") && PlayerActionState != ActionState.Attacking)
		{
			TakeDamage(col.gameObject.GetComponent<EnemyBehavior>().GetAttackValue);
			DamageBounce(col.gameObject.transform.position);
			GameController.instance.ShakeCamera(0.04f, 0.5f);
		}

		// Projectile collision
		if(col.gameObject.CompareTag("Projectile"))
		{
			// Projectiles deal a fixed 5 before the defend multiplier and cause no knockback.
			TakeDamage(5);
			GameController.instance.ShakeCamera(0.02f, 0.2f);
		}
	}

	// Causes a knockback on the player
	private void DamageBounce(Vector3 enemyPos)
	{
		float bounceForce = 1500f;
		audioSource.PlayOneShot(DamageDoneAudio, (EffectVolume*MasterVolume));
		// Not normalised, so the push grows with distance: 0.5 units apart gives a force of 750.
		Vector3 dir = transform.position - enemyPos;

		// The force is applied in the body's local space, so the player's rotation changes its
		// direction.
		GetComponent<Rigidbody2D>().AddRelativeForce(dir * bounceForce);
	}
}
