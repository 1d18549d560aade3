/*
 * Drives one enemy through a state machine. This component sits on a child object, and movement,
 * NavMeshAgent, Rigidbody and CapsuleCollider all belong to the parent (myTransform). Update
 * dispatches on state: the enemy enters the map by GameMaster's mode, runs in, chases the player
 * with the agent, and stops at minDistance. When health reaches 0 it dies, sinks, may drop gold
 * and finally destroys its parent. Update also forces win when the player reaches end, and hands
 * the enemy back to GameMaster to reset if it falls below y -200. States idle, attack and gothit
 * have no case in Update's switch.
 */
using System;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    //custom idendifier
    private int myIndexID;



    /// <summary>
    /// These names must match clips on the Animation component, because Start and the state methods
    /// index clips by them.
    /// </summary>
    private static String ANIM_IDLE = "idle_1";
    private static String ANIM_RUN = "run";
    protected static String ANIM_DIE_1 = "death_1";
    protected static String ANIM_DIE_2 = "death_2";
    protected static String ANIM_CLIMB = "climb";
    protected static String ANIM_JUMP = "jump";

    public Transform player;
    protected Transform playerSpawnPoint;
    public GameMaster gamemaster;

    private UnityEngine.AI.NavMeshAgent agent;
    [HideInInspector]
    public Rigidbody myRigid;
    protected CapsuleCollider myCollider;

    public Transform blood;
    public Transform goldDrop;
    private bool goldDropped;
    protected Transform myTransform;
    [HideInInspector]
    public Animation myAnimation;
    /// <summary>
    /// Set by die(). It stops Update from re-entering the die state after health has already
    /// dropped to 0.
    /// </summary>
    public bool dieded = false;

    public enum eType
    {
        ninja,
        bowman
    }

    public enum enemyState
    {
        enterMap,
        runIn,
        jump,
        moveToPlayer,
        idle,
        attack,
        die,
        win,
        disappear,
        gothit
    }
    public enum enterMode
    {
        none,
        climb,
        jump
    }
    private eType enemyType;
    public enemyState state;
    public enterMode wayToEnter;

    //FOOTSTEP SOUND
    [SerializeField]
    private AudioSource soundFootsteps;

    [SerializeField]
    private AudioSource soundHit;

    [SerializeField]
    private AudioSource soundDie;

    /// <summary>
    /// currFootstep is the counter soundFXFootstep moves up and down to time alternating steps.
    /// </summary>
    private float currFootstep;
    private bool lastFootstepPlayed = false;

    [SerializeField]
    private AudioClip[] footsteps;

    [HideInInspector]
    public bool hitBySpecial;

    //score
    private Transform txtScoreAmountTrans;
    private TextMesh txtScoreAmount;

    //set in inspector
    protected int runSpeed = 40;
    /// <summary>
    /// Used as the Slerp factor together with deltaTime; at about 60 fps, 250 × 0.016 ≈ 4, and
    /// Slerp clamps that to 1, so turning is immediate.
    /// </summary>
    public int turnSpeed = 250;
    public int health = 1;
    [HideInInspector]
    public int damage = 1;
    public float minDistance = 10f;
    public float maxDistance = 12f;
    public int deathMove = 1;

    //variables used internal
    private float runInTime = 0.5f;
    /// <summary>
    /// Number of seconds the floating +score text stays visible after death.
    /// </summary>
    private float scoreVisibleTime = 2.5f;
    [HideInInspector]
    public int scoreGiven = 15;


    // Use this for initialization
    protected void Start()
    {
        // myTransform is the parent; every move, rotation and destroy in this class acts on it.
        myTransform = transform.parent;
        player = GameObject.FindGameObjectWithTag("Player").transform;
        playerSpawnPoint = GameObject.FindGameObjectWithTag("player_start_point").transform;
        gamemaster = GameObject.FindGameObjectWithTag("GameMaster").GetComponent<GameMaster>();

        // Requires at least three AudioSources on this object, in the order footsteps, hit, die.
        // This overwrites the inspector references.
        soundFootsteps = GetComponents<AudioSource>()[0];
        soundHit = GetComponents<AudioSource>()[1];
        soundDie = GetComponents<AudioSource>()[2];

        myAnimation = GetComponent<Animation>();
        myAnimation[ANIM_IDLE].speed = 0.38f;
        myAnimation[ANIM_DIE_1].speed = 0.35f;
        myAnimation[ANIM_DIE_2].speed = 0.35f;
        myAnimation[ANIM_CLIMB].speed = 0.35f;

        agent = GetComponentInParent<UnityEngine.AI.NavMeshAgent>();
        myRigid = GetComponentInParent<Rigidbody>();
        myCollider = GetComponentInParent<CapsuleCollider>();

        switch (gamemaster.mapEnterMode)
        {
            case GameMaster.enemyEnterMode.climb:
                wayToEnter = enterMode.climb;
                break;
            case GameMaster.enemyEnterMode.jump:
                wayToEnter = enterMode.jump;
                break;
            case GameMaster.enemyEnterMode.none:
                wayToEnter = enterMode.none;
                break;
            default:
                break;
        }

        // myIndexID is the enemy's position in NinjasInMap, or -1 if it is absent. Only enemies
        // whose value is below 4 play footsteps.
        myIndexID = gamemaster.NinjasInMap.IndexOf(this);
        txtScoreAmountTrans = transform.parent.Find("scoreAmount");
        txtScoreAmount = txtScoreAmountTrans.GetComponent<TextMesh>();
        // A high sorting order draws the score text in front of other renderers.
        txtScoreAmountTrans.GetComponent<MeshRenderer>().sortingOrder = 13;
    }

    // Update is called once per frame
    protected void Update()
    {
        switch (state)
        {
            case enemyState.enterMap:
                enterMap();
                break;
            case enemyState.runIn:
                runIn();
                break;
            case enemyState.jump:
                jump();
                break;
            case enemyState.moveToPlayer:
                moveToPlayer();
                break;
            case enemyState.die:
                die();
                break;
            case enemyState.win:
                win();
                break;
            case enemyState.disappear:
                disappear();
                break;
            default:
                break;
        }

        if (health <= 0 && state != enemyState.die && !dieded)
        {
            // Range with integer arguments excludes the maximum, so this yields 0 to 9. die()
            // plays death_1 for 0 to 5 and death_2 for 6 to 9.
            deathMove = UnityEngine.Random.Range(0, 10);
            state = enemyState.die;
        }

        if (player.GetComponent<Player>().state == Player.playerState.end && state != enemyState.die && state != enemyState.disappear)
        {
            state = enemyState.win;
        }

        // Enemies that fall out of the level, unless they are already dying or disappearing, are
        // handed to GameMaster to reset.
        if (myTransform.position.y < -200f && state != enemyState.die && state != enemyState.disappear)
        {
            gamemaster.resetEnemyToStartState(this);
        }
    }

    private void enterMap()
    {
        if (myRigid.IsSleeping())
        {
            myRigid.WakeUp();
        }

        switch (wayToEnter)
        {
            case enterMode.none:
                noEnterMode();
                break;
            case enterMode.climb:
                climbIntoMap();
                break;
            case enterMode.jump:
                jumpIntoMap();
                break;
            default:
                break;
        }
    }

    private void noEnterMode()
    {
        // Turning off isTrigger makes the collider solid, so the enemy collides physically once it
        // has entered.
        myCollider.isTrigger = false;
        state = enemyState.moveToPlayer;
    }

    private void climbIntoMap()
    {
        lookatTarget(playerSpawnPoint);

        // The enemy climbs while it is more than 11 units below the spawn point's height, then
        // switches to the jump clip and keeps rising.
        if (myTransform.position.y < playerSpawnPoint.position.y - 11)
        {
            myAnimation.CrossFade(ANIM_CLIMB);
            myTransform.Translate(Vector3.up * runSpeed * Time.deltaTime);
        }
        else
        {
            myAnimation.Play(ANIM_JUMP);
            myTransform.Translate(Vector3.up * runSpeed * Time.deltaTime);

            // Compares frames: the enemy counts as landed once the jump clip reaches its final
            // frame. For example, a 1 s clip at 30 fps finishes at frame 29.
            if ((myAnimation[ANIM_JUMP].time * myAnimation.GetClip(ANIM_JUMP).frameRate) >= (myAnimation[ANIM_JUMP].length * myAnimation.GetClip(ANIM_JUMP).frameRate - 1))
            {
                myCollider.isTrigger = false;
                state = enemyState.runIn;
            }
        }
    }

    private void jumpIntoMap()
    {
        state = enemyState.idle;
    }

    private void moveToPlayer()
    {
        //wake myself up
        if (myRigid.IsSleeping())
        {
            myRigid.WakeUp();
        }

        // Inside minDistance the enemy stops: the rigidbody sleeps and the agent is pointed at the
        // enemy's own position. The SetDestination call is guarded because it needs the agent to
        // be placed on a NavMesh.
        if (Vector3.Distance(myTransform.position, player.transform.position) < minDistance)
        {
            myRigid.Sleep();
            if (agent.isOnNavMesh)
            {
                agent.SetDestination(myTransform.position);
            }
            state = enemyState.idle;
        }
        else
        {
            if (!agent.enabled)
            {
                agent.enabled = true;
            }
            agent.destination = player.position;
            // runSpeed / 10 is integer division, so the default 40 gives a footstep speed of 4.
            soundFXFootstep(runSpeed / 10);
            myAnimation.Play(ANIM_RUN);
        }
    }

    private void jump()
    {
        myAnimation.Play(ANIM_JUMP);
    }

    private void runIn()
    {
        //wake myself up
        if (myRigid.IsSleeping())
        {
            myRigid.WakeUp();
        }

        // The enemy runs forward for 0.5 s of frame time. runInTime is never reset, so this run-in
        // happens once per instance.
        if (runInTime > 0)
        {
            runInTime -= 1 * Time.deltaTime;
            lookatPlayer();
            myTransform.Translate(Vector3.forward * runSpeed * Time.deltaTime);
            soundFXFootstep(runSpeed / 10);
            myAnimation.Play(ANIM_RUN);
        }
        else
        {
            state = enemyState.idle;
        }
    }

    protected void idle()
    {
        // Snaps the enemy's height to the spawn point's when it is more than 1 unit away, keeping
        // idle enemies level with the player's start.
        if (myTransform.position.y < playerSpawnPoint.position.y - 1 || myTransform.position.y > playerSpawnPoint.position.y + 1)
        {
            myTransform.position = new Vector3(
                myTransform.position.x,
                playerSpawnPoint.position.y,
                myTransform.position.z);
        }

        lookatPlayer();
        myAnimation.CrossFade(ANIM_IDLE);
    }

    private void disappear()
    {
        if (!goldDropped)
        {
            int chance = 15;

            //the first wave should not drop any gold
            if (gamemaster.waveCount == 1)
            {
                chance = 15;
            }
            else
            {
                chance = UnityEngine.Random.Range(0, 15);
            }

            if (chance < 6)
            {
                Instantiate(goldDrop, myTransform.position, Quaternion.identity);
            }
            goldDropped = true;
        }

        // Unity's Destroy takes effect at the end of the frame, after which myRigid tests false,
        // so the physics and navigation components are removed only once.
        if (myRigid)
        {
            Destroy(myRigid);
            Destroy(myCollider);
            Destroy(GetComponentInParent<AgentLinkMover>());
            Destroy(agent);
        }

        // The body sinks 1 unit per second and the parent object is destroyed once it passes y -5.
        if (myTransform.position.y < -5f)
        {
            Destroy(myTransform.gameObject);
        }
        else
        {
            myTransform.Translate(Vector3.down * 1 * Time.deltaTime);
        }

        if (scoreVisibleTime > 0)
        {
            if (!txtScoreAmountTrans.gameObject.activeSelf)
            {
                txtScoreAmountTrans.gameObject.SetActive(true);
            }

            if (!txtScoreAmount.text.Equals("+" + scoreGiven))
            {
                txtScoreAmount.text = "+" + scoreGiven;
            }

            // The score text is turned to face the main camera every frame while it is visible.
            txtScoreAmountTrans.LookAt(Camera.main.transform.position);
            scoreVisibleTime -= 1 * Time.deltaTime;
        }
        else if (txtScoreAmountTrans.gameObject.activeSelf)
        {
            txtScoreAmountTrans.gameObject.SetActive(false);
        }
    }

    protected void die()
    {
        // The death clip is chosen from the deathMove value Update rolled.
        String deathAnimation = ANIM_DIE_1;

        if (deathMove <= 5)
        {
            deathAnimation = ANIM_DIE_1;
        }
        else
        {
            deathAnimation = ANIM_DIE_2;
        }

        myAnimation.Play(deathAnimation);
        dieded = true;
        // GameMaster is notified in the same call that switches the state to disappear, so it
        // hears about each death once.
        gamemaster.aNinjaDieded(this);
        state = enemyState.disappear;
    }

    protected void win()
    {
        myAnimation.CrossFade(ANIM_IDLE);
        if (myRigid)
        {
            myRigid.Sleep();
        }
    }

    protected void lookatPlayer()
    {
        Vector3 direction = player.position - myTransform.position;
        // Zeroing y keeps the rotation to turning around the vertical axis only.
        direction.y = 0;

        Quaternion rotation = Quaternion.LookRotation(direction);
        myTransform.rotation = Quaternion.Slerp(
            myTransform.rotation,
            rotation,
            Time.deltaTime * turnSpeed);
    }

    protected void lookatTarget(Transform target)
    {
        Vector3 direction = target.position - myTransform.position;
        direction.y = 0;

        Quaternion rotation = Quaternion.LookRotation(direction);
        myTransform.rotation = Quaternion.Slerp(
            myTransform.rotation,
            rotation,
            Time.deltaTime * turnSpeed);
    }

    public void getHit(int damage, bool showBlood = true, bool showSlash = false, bool specialAttack = false)
    {
        // Health is only reduced here; the death check runs in the next Update.
        health -= damage;

        if (showBlood)
        {
            soundHit.pitch = UnityEngine.Random.Range(0.7f, 1.2f);
            soundHit.Play();
            // Blood is spawned facing away from the player, pointing from the player toward the
            // enemy.
            Vector3 direction = myTransform.position - player.position;

            Quaternion rotation = Quaternion.LookRotation(direction);

            Instantiate(blood, myTransform.position, rotation);
        }
        if (showSlash)
        {
            gamemaster.showSwordSprite(myTransform.position, player);
        }

        // Overwritten on every hit, so it reflects only the most recent attack.
        hitBySpecial = specialAttack;
    }

    protected void soundFXFootstep(float speed)
    {
        // The counter rises by speed until it reaches 40, which plays footsteps[1], then falls
        // until it reaches 0, which plays footsteps[0]. At speed 4 that is one step every 10
        // calls. footsteps needs at least two clips.
        if (myIndexID < 4)
        {
            if (currFootstep <= 0 && lastFootstepPlayed == true)
            {
                lastFootstepPlayed = false;
                soundFootsteps.pitch = UnityEngine.Random.Range(0.6f, 2.5f);
                soundFootsteps.PlayOneShot(footsteps[0]);
            }
            else if (currFootstep >= 40 && lastFootstepPlayed == false)
            {
                lastFootstepPlayed = true;
                soundFootsteps.pitch = UnityEngine.Random.Range(0.6f, 2.5f);
                soundFootsteps.PlayOneShot(footsteps[1]);
            }

            if (lastFootstepPlayed)
            {
                currFootstep -= speed;
            }
            else
            {
                currFootstep += speed;
            }
        }
    }

}
