/*
 * Drives the player character as a per-frame state machine. Update runs the handler for the
 * current state, turns zero health into the die state, arms the special once the combo meter is
 * full, and then reads movement and attack input. Attack input switches to slide_attack, which
 * steers toward the best enemy ahead and ends after a set distance. A special attack goes through
 * Clan and waits for its particle system. getHit lowers curHealth, and the next Update starts the
 * death clip. initializePlayer and revivePlayer reset stats and state from outside.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	
	/// <summary>
	/// Start sets properties through each of these names, so each must name a clip on the Animation
	/// component.
	/// </summary>
	private static string ANIM_IDLE = "player_idle";
	private static string ANIM_RUN = "run";
	private static string ANIM_SLIDE_ATTACK = "slide_attack";
	private static string ANIM_IDLE_ATTACK = "overhead_sword_attack";
	private static string ANIM_DIE_1 = "death_1";
	private static string ANIM_DIE_2 = "death_2";
	private static string ANIM_SPECIAL_BREATH = "special_breath";
	
	/// <summary>
	/// health is the maximum; curHealth is the live value that getHit lowers and the death check in
	/// Update reads.
	/// </summary>
	public float health = 1;
	public float curHealth = 1;
	public int damage 	= 1;
	/// <summary>
	/// Passed to Clan.doSpecialAttack; initializePlayer sets it to special + 1.
	/// </summary>
	private int specialBurstLevel = 1; //default
	
	/// <summary>
	/// When the clan has a special and specialCompo reaches this cap, Update arms the special and
	/// resets the meter.
	/// </summary>
	[HideInInspector]
	public int specialCompoCap = 6;
	
	public int runSpeed = 2;
	public int deathMove = 1;
	
	/// <summary>
	/// Serves both as the farthest a slide may travel and as the search radius for target enemies.
	/// </summary>
	private int attackDist = 25;
	
	private GameMaster gamemaster;
	private Animation myAnimation;
	public Transform blood;			//blood
	private Rigidbody myRigid;
	
	[HideInInspector]
	public PlayerControls controls;
	private Clan myClan;
	
	public bool damageGiven = false;
	public bool specialReady = false;
	
	/// <summary>
	/// The special meter; getHit and each use of the special reset it to 0.
	/// </summary>
	[HideInInspector]
	public int specialCompo = 0;
	public int surikanAmount = 3;
	/// <summary>
	/// Set when the death clip finishes, so the death check in Update does not restart die once
	/// state has moved on to end.
	/// </summary>
	public bool dieded = false;
	
	public enum playerState{normal, idle_attack, slide_attack, throwItem, useSpecial, die, end}
	public playerState state = playerState.normal;

	AudioSource soundFootsteps;
	AudioSource soundHit;
	AudioSource soundDie;
	AudioSource soundKatana;

	[SerializeField]
	private AudioClip sndHurt;
	[SerializeField]
	private AudioClip sndDie;

	/// <summary>
	/// Counter that swings between 0 and 10 to pace footstep sounds.
	/// </summary>
	private float currFootstep = 0;
	private bool lastFootstepPlayed = false;
	[SerializeField]
	private AudioClip[] footsteps;


	[HideInInspector]
	public Vector3 attackStartPos;


	// Use this for initialization
	void Start () {

			
			myClan = GetComponent<Clan>();


			// Relies on component order: index 0 is footsteps, 1 hit, 2 die and 3 katana. With
			// fewer than four AudioSources this throws.
			soundFootsteps = GetComponents<AudioSource>()[0];
			soundHit = GetComponents<AudioSource>()[1];
			soundDie = GetComponents<AudioSource>()[2];
			soundKatana = GetComponents<AudioSource>()[3];
			myAnimation = GetComponent<Animation>();
			
			myAnimation[ANIM_IDLE].speed = .38f;
			
			curHealth = health;
			
			
			//die animations
			myAnimation[ANIM_DIE_1].speed = .35f;
			myAnimation[ANIM_DIE_2].speed = .35f;
			
			//idle attack
			myAnimation[ANIM_IDLE_ATTACK].wrapMode = WrapMode.Once;
			myAnimation[ANIM_IDLE_ATTACK].speed = 1f;
			
			//slide attack
			myAnimation[ANIM_SLIDE_ATTACK].wrapMode = WrapMode.Once;
			myAnimation[ANIM_SLIDE_ATTACK].speed = 2f;
			
			myAnimation[ANIM_SPECIAL_BREATH].wrapMode = WrapMode.Once;
			// Needs an object tagged GameMaster in the scene, or GetComponent is called on null.
			gamemaster = GameObject.FindGameObjectWithTag("GameMaster").GetComponent<GameMaster>();
			myRigid = GetComponent<Rigidbody>();
			
			controls = GetComponent<PlayerControls>();



	}
	void Update(){

		switch(state){

			case playerState.normal:
				normal();
			break;
			
			case playerState.idle_attack:
				idle_attack();
			break;
			
			case playerState.slide_attack:
				slide_attack();
			break;
			
			case playerState.throwItem:
				throwItem();
			break;
			
			case playerState.useSpecial:
				useSpecial();
			break;
			
			case playerState.die:
				die();
			break;
			
			case playerState.end:
				end();
			break;
		}
		
		
		
		
		// Random.Range with ints excludes the max, so deathMove is 0 to 9; die plays ANIM_DIE_1
		// for 0 to 5 and ANIM_DIE_2 for 6 to 9.
		if(curHealth <= 0 && state != playerState.die && !dieded){ //player
			deathMove = Random.Range(0, 10);
			soundDie.volume = .5f;
			soundDie.PlayOneShot(sndDie);
			state = playerState.die;
		}
		else if(myClan.hasSpecial && !specialReady && specialCompo >= specialCompoCap){ //player
			if(!myClan.specialIndicator.gameObject.activeSelf){
				myClan.specialIndicator.gameObject.SetActive(true);
			}
			if(!myClan.specialIndicator.isPlaying){
				myClan.setIndicatorColor();
				myClan.specialIndicator.Play();
			}
			
			// Once specialReady is true, this branch stops repeating until a special use clears
			// it.
			specialReady = true;
			specialCompo = 0;
			gamemaster.showPowerUpTxt = true;
		}
		
		
		// Movement and attack input run only while alive and while the game is past init and not
		// in gameover.
		if((state != playerState.die && state != playerState.end) && curHealth > 0 && gamemaster.gameState != GameMaster.state.init && gamemaster.gameState != GameMaster.state.gameover){
			movementControls();
		}

		if(Input.GetKeyDown(KeyCode.A)){
			btnAttack();
		}
		else if(Input.GetKeyDown(KeyCode.S)){
			btnUseSpecial();
		}

	}
	
	#region PLAYER MOVEMENT	
	private void movementControls(){

		if(gamemaster.gameState != GameMaster.state.init && gamemaster.gameState != GameMaster.state.gameover && gamemaster.gameState != GameMaster.state.init){

			float moveSpeed = controls.isMoving();
			
			//Moving
			if(moveSpeed > 0){ //Move player when Y is pressed/greater
				
				
				//testing - iOS freezing
				if(myRigid.IsSleeping()){ //rigidbody woke up
					myRigid.WakeUp();
				}
				
				if(isFreeInFront()){
					
					// Moves along local right, which is the facing axis. Example: moveSpeed 1 and
					// runSpeed 50 give 50 units per second.
					transform.Translate(Vector3.right * moveSpeed * runSpeed * Time.deltaTime);
					
					
					
					// During a slide, slide_attack owns the animation, so the run clip and
					// footsteps are skipped.
					if(state != playerState.slide_attack){
						myAnimation.Play(ANIM_RUN);
						myAnimation[ANIM_RUN].speed = moveSpeed;
						
						soundFXFootstep(moveSpeed);
					}

				}
				else //collided walls
				{
					myAnimation.CrossFade(ANIM_IDLE);
				}
				
			}
			else if(state != playerState.slide_attack){
				// When standing still, the rigidbody is put to sleep and woken again on the next
				// move.
				myAnimation.CrossFade(ANIM_IDLE);
				if(!myRigid.IsSleeping()){
					myRigid.Sleep();
				}
			}
			
		}
		
		
		//testing
		if(gamemaster.tutState != GameMaster.tutorialState.movement && gamemaster.tutState != GameMaster.tutorialState.init && state != playerState.slide_attack){
		
			if(isSpecialReady() && controls.isSpecialAttacking()){
				btnUseSpecial();
			}
			else if(controls.isAttacking()){
				// Records the start point so slide_attack can measure how far the slide has gone.
				attackStartPos = transform.position;
				state = playerState.slide_attack;
			}
			
		}
	}
	

	
	#endregion
	
	
	#region STATES
	private void normal(){


	}
	
	private void idle_attack(){
		
		myAnimation[ANIM_IDLE_ATTACK].wrapMode = WrapMode.Once;
		myAnimation.Play(ANIM_IDLE_ATTACK);
		
		// Done once the playhead is within one frame of the end. Example: a 1 s clip at 30 fps
		// finishes when time reaches 29/30 s.
		if(myAnimation[ANIM_IDLE_ATTACK].time * myAnimation.GetClip(ANIM_IDLE_ATTACK).frameRate >= 
		myAnimation[ANIM_IDLE_ATTACK].length*myAnimation.GetClip(ANIM_IDLE_ATTACK).frameRate - 1){ //DONE
			state = playerState.normal;
		}
		
	}
	
	private void slide_attack(){
		
		GameObject closestEnemy = closestEnemyInFront();
		
		if(closestEnemy != null){
			// Aims at a fixed height of 0.5. The -90 degree yaw turns LookRotation's forward into
			// local right, the axis the slide moves along.
			Vector3 enemyPos = new Vector3(closestEnemy.transform.position.x, 0.5f, closestEnemy.transform.position.z);
			Vector3 lookRotation = enemyPos - transform.position;
			float rotationLength = lookRotation.magnitude;
			Vector3 normalizedRotation = lookRotation/rotationLength;
			transform.rotation = Quaternion.LookRotation(normalizedRotation) * Quaternion.Euler(0, -90, 0);
		}
		
		transform.Translate(Vector3.right * runSpeed * Time.deltaTime);
		myAnimation[ANIM_SLIDE_ATTACK].wrapMode = WrapMode.Once;
		myAnimation.Play(ANIM_SLIDE_ATTACK);
		
		// The slide ends after more than attackDist units from attackStartPos, or earlier if
		// OnCollisionEnter hits an invincible_wall.
		if(Vector3.Distance(attackStartPos, transform.position) > attackDist){
			controls.tap = PlayerControls.tapType.none;
			state = playerState.normal;
		}
		
	}
	
	//the closest living enemy in front within attackDist
	private GameObject closestEnemyInFront(){
		
		//get enemies' distance to player - slide to the closest enemy on the right
		GameObject[] enemies= GameObject.FindGameObjectsWithTag("Enemy");
		GameObject closestEnemy = null;
		
		foreach (GameObject enemyParent in enemies){
			// Each Enemy-tagged object must have a child named model with an Enemy component.
			Enemy enemy = enemyParent.transform.Find("model").GetComponent<Enemy>();
			if(Vector3.Distance(enemyParent.transform.position, transform.position) < attackDist){
				if(enemy.state != Enemy.enemyState.die && enemy.state != Enemy.enemyState.disappear && enemy.state != Enemy.enemyState.gothit){ //enemy not null and alive
					//slide to the CLOSEST forward enemy. Not behind or even to the sides.

					Vector3 lastEnemyRight = transform.TransformDirection(Vector3.right);
					Vector3 lastEnemyToPlayer = (enemyParent.transform.position - transform.position).normalized;
					// Dot of facing and enemy direction: 1 is dead ahead, and above .5 is within
					// 60 degrees of facing.
					float lastEnemy = Vector3.Dot(lastEnemyToPlayer, lastEnemyRight);
				
					
					// The first candidate must be within 60 degrees and at most .5 above the
					// player. Later ones replace it only with a larger dot, so the target is the
					// one most directly ahead, not the nearest. Example: dots .6 and .9 pick the
					// .9 enemy.
					if(closestEnemy == null){ //default enemy checking
						if(lastEnemy > .5f && enemyParent.transform.position.y < transform.position.y + .5f){
							//player's gotta look to the right to hit enittyemmu
							closestEnemy = enemyParent;
						}
					}
					else { //checking for best enemy offense
						
						Vector3 curRight = transform.TransformDirection(Vector3.right);
						Vector3 curEnemyToPlayer = (closestEnemy.transform.position - transform.position).normalized;
						float curEnemy = Vector3.Dot(curEnemyToPlayer, curRight);
						
						if(lastEnemy > curEnemy && enemyParent.transform.position.y < transform.position.y + .5f){
							closestEnemy = enemyParent;
						}
						
					}

						
					
				}
			}
		}
		return closestEnemy;
	}
	
	private void throwItem(){
		GameObject target = closestEnemyInFront();
		// Spends one surikan per throw on the same target rule as the slide. The state returns to
		// normal after a single frame either way.
		if(surikanAmount > 0 && target != null){
			surikanAmount--;
			target.transform.Find("model").GetComponent<Enemy>().getHit(damage);
		}
		state = playerState.normal;
	}
	
	public bool isSpecialReady(){
		return specialReady;
	}
	
	private void useSpecial(){
		
		// The first frame clears the meter. Later frames fall to the else-if and return to normal
		// once the clan's particle system stops.
		if(specialReady){
			if(myClan.getCurParticleSystem() != null){
				specialCompo = 0;
				specialReady = false;
	
				if(!myClan.getCurParticleSystem().isPlaying){
					controls.tap = PlayerControls.tapType.none;
					state = playerState.normal;
				}
			}
			else{
				specialCompo = 0;
				specialReady = false;
				
				controls.tap = PlayerControls.tapType.none;
				state = playerState.normal;
			}
		}
		else if(myClan.getCurParticleSystem() == null || !myClan.getCurParticleSystem().isPlaying){ //back once the effect is done
			controls.tap = PlayerControls.tapType.none;
			state = playerState.normal;
		}
	}
	
	private void die(){
		
		string deathAnimation = ANIM_DIE_1; //default
		
		if(deathMove <= 5){
			deathAnimation = ANIM_DIE_1;
		}
		else {
			deathAnimation = ANIM_DIE_2;
		}
		
		myAnimation.Play(deathAnimation);
		
		// Same last-frame test as idle_attack.
		if(myAnimation[deathAnimation].time * myAnimation.GetClip(deathAnimation).frameRate >= 
			myAnimation[deathAnimation].length * myAnimation.GetClip(deathAnimation).frameRate - 1){ //DONE
			
			soundDie.Stop();
			
			dieded = true;
			state = playerState.end;
		}
		
	}
	
	public void revivePlayer(){
		// Revival sets curHealth 2 above the maximum.
		curHealth = health + 2;
		state = playerState.normal;
		dieded = false;
	}

	private void end(){
		
	}
	#endregion
	
	/// <summary>
	/// Any hit resets both the special meter and the game's combo streak.
	/// </summary>
	public void getHit(int damage, Transform inflictor, bool showBlood = true, bool showSlash = false){


			gamemaster.singleBloodPulse();

			soundDie.volume = .2f;
			soundDie.PlayOneShot(sndHurt);

			
			specialCompo = 0;
			soundHit.pitch = Random.Range(.7f, 1.2f);
			soundHit.Play();
			curHealth -= damage;
			
			if(showBlood){
				// The blood prefab faces away from the inflictor, so inflictor must be non-null
				// when showBlood is true.
				Vector3 direction = transform.position - inflictor.position;
				Quaternion rotation = Quaternion.LookRotation(direction);
				Instantiate(blood, transform.position, rotation);
			}

			if(showSlash){
				gamemaster.showSwordSprite(transform.position, inflictor);
			}
			
			gamemaster.comboStreak = 0;

	}
	

	
	#region BTN ACTIONS

		public void btnAttack(){

			// Slides can start only from normal.
			if(state != playerState.die && state != playerState.end && state == playerState.normal){
				soundKatana.Play();
				attackStartPos = transform.position;
				state = playerState.slide_attack;
			}
		}
		

		
		/// <summary>
		/// Only die and end block a throw, so it can cut a slide short.
		/// </summary>
		public void btnThrowItem(){ //called from extern
			if(state != playerState.die && state != playerState.end){
				
				state = playerState.throwItem;
			}
		}
		
		public void btnUseSpecial(){ //called from exterm
			// Needs an armed special and no attack in progress; the Clan effect starts before the
			// state changes.
			if(state != playerState.die && state != playerState.end && state != playerState.idle_attack &&
				state != playerState.slide_attack && specialReady){

				
				myClan.doSpecialAttack(specialBurstLevel);
				
				state = playerState.useSpecial;

			}

		}

	#endregion
	
	public bool getDamageGiven(){
		return damageGiven;
	}
	
	public void setDamageGiven(bool given){
		damageGiven = given;
	}
	
	
	#region INITIALIZE PLAYER
	/// <summary>
	/// Example: health 1, damage 1, special 1, speed 1 give health 4, damage 2, specialBurstLevel 2
	/// and runSpeed 50.
	/// </summary>
	public void initializePlayer(int health, int damage, int special, int surikans, int speed){ //player
		//1-3, 1-5, 1-2, 1-3, 1-3
		
		//health
		//default Rank 1 = 3
		this.health = this.curHealth = health + 3;
		
		
		//damage points
		//default Rank 1 = 1
		this.damage = damage + 1;
		
		//special move points 
		//rank 1 = 1
		//rank 2 = 2, Range = 25
		//rank 3 = 3, Range = 30
		//rank 4 = 4, Range = 35
		this.specialBurstLevel = special + 1;
		
		this.surikanAmount = surikans;
		this.runSpeed = speed * 10 + 40;
		
		dieded = false;

		state = playerState.normal;

	}
	#endregion
	
	#region SOUND

	/// <summary>
	/// Sounds the FX footstep.
	/// </summary>
	/// <param name="speed">Speed.</param>
	private void soundFXFootstep(float speed){
		//soundFXFootstep
		if(currFootstep <= 0){
			// currFootstep rises by speed while moving, up to 10, then falls back to 0, playing
			// footsteps[0] at the bottom and footsteps[1] at the top. At speed 1 that is one step
			// every 10 frames, and the array needs at least two clips.
			lastFootstepPlayed = false;
			soundFootsteps.pitch = Random.Range(.6f, 2.5f);
			soundFootsteps.PlayOneShot(footsteps[0]);
		}
		else if(currFootstep >= 10){
			lastFootstepPlayed = true;
			soundFootsteps.pitch = Random.Range(.6f, 2.5f);
			soundFootsteps.PlayOneShot(footsteps[1]);
		}
		
		if(lastFootstepPlayed){
			currFootstep -= speed;
		}
		else{
			currFootstep += speed;
		}
	}
	#endregion
	
	
	//check player position
	
	public bool isFreeInFront(){
		
		bool canMove = true;
		
		RaycastHit hit;
		
		//need to have player's Y-coords because the obstacles can be very high up
		Vector3 playerPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		
		// Casts 5 units along local right; only an invincible_wall hit blocks movement, and other
		// hits are ignored.
		if(Physics.Raycast(playerPos, transform.right, out hit, 5)){
					
			if(hit.transform.tag == "invincible_wall"){
				canMove = false;
			}

		
		}

		return canMove;
	}
	
	#region Unity Functions (Collisions)

	private void OnCollisionEnter(Collision collision){ //Collision with Cops and Walls
		// Hitting an invincible_wall ends a slide early. Colliding with an enemy during a slide
		// damages that enemy's model child.
		if(collision.gameObject.tag == "invincible_wall" &&	state == playerState.slide_attack){
				controls.tap = PlayerControls.tapType.none;
				state = playerState.normal;
		}
		if(collision.gameObject.tag == "Enemy" && state == playerState.slide_attack){ //slid into an enemy
				collision.gameObject.transform.Find("model").GetComponent<Enemy>().getHit(damage, true, true);
		}
	}
	#endregion
}
