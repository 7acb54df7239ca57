using UnityEngine;
using System.Collections;

/// <summary>
/// Perform basic Artificial Intelligence functions - attack, patrol, etc
/// </summary>
public class SoldierLogic : MonoBehaviour {
	//Player and target
	private GameObject player;
	private GameObject playerTarget;

    //Ai
    UnityEngine.AI.NavMeshAgent agent;

	// Distance to attack
	public float distanceToAttack; 

	// Animation settings
	[Header("Animations")]
	public string runAnimation;
	public string shootingAnimation;
	public string dieAnimation;
    public string idleAnimation;

    [Header("Speed")]
	public float runSpeed; 

	// Own launcher
	private GameObject weaponLauncher; 
	
	// If the zombie is running
	private bool isRunning = true; 

	// Health
	public int health = 100; 

	// Raycast object
	private GameObject raycastObject; 

	// If the enemy is dead
	private bool isDead; 

	// Death animations
	public AnimationClip[] deathAnimations; 

	// If the player is dead
	private bool playerDead; 

    //Enemies Gun Model
    public GameObject gunModel;

    void Start ()
    {
		// Start fails if no object named SoundManager or Player exists in the scene.
		GameObject soundManager = GameObject.Find("SoundManager"); 
		soundManager.GetComponent<SoundManager>().Zombie_Spawn(); 

		// Find player object
		player = GameObject.Find("Player"); 

		// Find target of player
		playerTarget = player.transform.GetChild(1).gameObject; 

        //Get Nav mesh agent
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();

		// Find own launcher and raycast object among the children
		weaponLauncher = GetComponentInChildren<WeaponLauncher>().gameObject;
		raycastObject = GetComponentInChildren<Raycast>().gameObject;
	}

	void Update()
    {
		// Check if dead
		if (!isDead)
        { 
			// Start artificial intelligence
			AI(); 
		}
	}

	void AI()
    {
		// Run towards player if the distance is bigger than the attack radius
		if (Vector3.Distance(transform.position, player.transform.position) > distanceToAttack)
        {
			isRunning = true; 
			RunTowardsTarget(); 
		}
		else if (Vector3.Distance(transform.position, player.transform.position) <= distanceToAttack)
        {
			isRunning = false; 

			// Once the player's health reaches zero the soldier goes idle a single time, guarded
			// by playerDead.
			if (player.GetComponent<GunHandler>().health > 0)
            {
				ShootAtTarget(); 
			} else if(!playerDead) {
				GoIdle(); 
			}
		}
	}

	void RunTowardsTarget()
    {
		//Play run animation
		GetComponent<Animation>().CrossFade(runAnimation, 0.5f); 

        //Run towards target
        agent.SetDestination(player.transform.position);
        // Speed is restored here because ShootAtTarget and Die set it to zero.
        agent.speed = runSpeed;
	}

	void ShootAtTarget()
    {
		//Rotate and look at target
		transform.LookAt(playerTarget.transform); 

		//Play shooting animation
		GetComponent<Animation>().CrossFade(shootingAnimation, 0.5f); 

		//Stop moving
		agent.speed = 0;

		// Fire while the raycast sees the player
		if (raycastObject.GetComponent<Raycast>().playerInView)
			weaponLauncher.GetComponent<WeaponLauncher>().Shoot();
    }

	// Enemy die
	public void Die()
    {
		GameObject soundManager = GameObject.Find("SoundManager"); 
		soundManager.GetComponent<SoundManager>().Zombie_Death(); 

		//Dead
		isDead = true; 

		// Stop agent
		agent.speed = 0;

		// Not running
		isRunning = false; 

		// Stop animation
		GetComponent<Animation>().Stop(); 

		// Play die animation
		GetComponent<Animation>().CrossFade(deathAnimations[Random.Range(0, deathAnimations.Length)].name); 
		
		// Enemies killed
		GameObject scriptManager = GameObject.Find("ScriptManager"); 
		// The enemy count is checked right away, with this soldier still in it; then the body
		// leaves the enemies, so later deaths don't count it, and is removed three seconds later.
		scriptManager.GetComponent<GameLogic>().CheckEnemyCount(); 
		transform.parent = null;

        //Remove enemy body after a while
        StartCoroutine(RemoveBody ()); 
	}

	//Wait a bit before removing the enemy body
	IEnumerator RemoveBody()
    {
		yield return new WaitForSeconds(3); 
		Destroy(gameObject); 
	}

	//Enemy decrease health
	public void DecreaseHealth()
    {
		// Hits after death are ignored so Die never runs twice.
		if (!isDead)
        {
			// Damage is 20 to 39, since the integer Random.Range excludes the upper bound.
			int damage = Random.Range(20, 40);
			health -= damage;
			
			// Death comes at zero or below; from 100 it takes at least three hits.
			if(health <= 0)
            {
				Die(); 
			}
		}
	}

	// Go idle because player is dead
	public void GoIdle()
    {
		playerDead = true; 

		// Stop
		GetComponent<Animation>().Stop(); 
		GetComponent<Animation>().CrossFade(idleAnimation, 0.5f); 
	}
}
