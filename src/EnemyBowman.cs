/*
 * Runs a bow enemy through a repeating draw, aim and shoot cycle on top of the inherited Enemy
 * state machine. Update dispatches on the inherited state. Idle either sends the enemy toward the
 * player or starts an attack, and attack advances the private bState once per frame. Two arrows
 * created in Start are reused in turn, and each finished shot returns to idle so the distance is
 * checked again before the next draw.
 */
using UnityEngine;

public class EnemyBowman : Enemy {


	private static string ANIM_DRAW = "bow_draw";
	private static string ANIM_AIM = "bow_aim";
	private static string ANIM_FIRE = "bow_fire";
	private static string ANIM_TURN = "bow_turn";

	public GameObject arrowPrefab;

	/// <summary>
	/// The two arrows are used in turn, with arrowID picking the current one, so the arrow just
	/// fired is not moved again until its next turn.
	/// </summary>
	private GameObject[] arrow = new GameObject[2];
	private Arrow[] arrowScript = new Arrow[2];
	private int arrowID = 0;
	private int aimTime = 4;
	
	private enum bowmanState {draw, aim, shoot};
	private bowmanState bState = bowmanState.draw;
	
	/// <summary>
	/// Seconds of aiming left, lowered by deltaTime in attack_aim and reset to aimTime once a shot
	/// starts.
	/// </summary>
	private float curAimTime;
	
	[SerializeField] private Transform fireFrom;
	[SerializeField] private Transform drawFrom;
	
	private float turnCheck = 0;
	
	// Use this for initialization
	void Start () {

		base.Start ();
		curAimTime = aimTime;
		myAnimation[ANIM_DRAW].speed = .45f;
		myAnimation[ANIM_TURN].speed = 1f;

		arrow[0] = Instantiate(arrowPrefab, drawFrom.position, drawFrom.rotation);
		arrowScript[0] = arrow[0].GetComponent<Arrow>();
		arrow[1] = Instantiate(arrowPrefab, drawFrom.position, drawFrom.rotation);
		arrowScript[1] = arrow[1].GetComponent<Arrow>();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		base.Update();
		switch(state)
		{
			case enemyState.idle:
			idle ();
			return;
			
			case enemyState.attack:
			attack ();
			return;
			
			case enemyState.die:
			die ();
			return;
			
			case enemyState.win:
			win ();
			return;
			
			default:
			return;
		}
	
	}
	
	private void idle()
	{
		
		base.idle ();
		
		if (myRigid.IsSleeping() == false)
		{
			myRigid.Sleep();
		}
		
		if (Vector3.Distance(myTransform.position, player.transform.position) > maxDistance)
		{
			myRigid.WakeUp();
			state = enemyState.moveToPlayer;
		}
		
		else
		{
			state = enemyState.attack;
		}
	}
	
	private void attack()
	{
		if (myRigid.IsSleeping() == false)
		{
			myRigid.Sleep();
		}
		
		switch(bState)
		{
			case bowmanState.draw:
			attack_draw ();
			break;
			
			case bowmanState.aim:
			attack_aim ();
			break;
			
			case bowmanState.shoot:
			attack_shoot ();
			break;
			}
		}
	
		private void attack_draw()
		{
			arrow[arrowID].transform.position = drawFrom.position;
			arrow[arrowID].transform.rotation = drawFrom.rotation;
			arrowScript[arrowID].readyUp();
			myAnimation.Play (ANIM_DRAW);
		
			// Compares frames, not seconds. For a 2 s clip at 30 fps, the limit is 59, so the draw
			// counts as done once time reaches about 1.967 s, inside the last frame.
			if (myAnimation[ANIM_DRAW].time * myAnimation.GetClip(ANIM_DRAW).frameRate >=
				myAnimation[ANIM_DRAW].length * myAnimation.GetClip(ANIM_DRAW).frameRate - 1)
				{
					bState = bowmanState.aim;
				}
	
		}
	
		private void attack_aim()
		{
			lookatPlayer();
			// Reads the y component of the rotation quaternion, not an Euler angle. Any change
			// after lookatPlayer plays the turn clip for that frame.
			if (turnCheck != myTransform.rotation.y)
			{
				myAnimation.Play(ANIM_TURN);
				turnCheck = myTransform.rotation.y;
			}
			else{
				myAnimation.Play (ANIM_AIM);
			}
			arrow[arrowID].transform.position = fireFrom.position;
			arrow[arrowID].transform.rotation = fireFrom.rotation;
			
			if (curAimTime < 100f)
			{
				arrowScript[arrowID].beginParticle();
			}
		
			// With aimTime at 4, aiming lasts about four seconds of frames before the shot.
			if (curAimTime < 0)
			{
				bState = bowmanState.shoot;
				curAimTime = aimTime;
			}
			else
			{
				curAimTime -= 1 * Time.deltaTime;
			}
	
		}
	
		private void attack_shoot()
		{	
			myAnimation.Play (ANIM_FIRE);
		
			if (myAnimation[ANIM_FIRE].time * myAnimation.GetClip(ANIM_FIRE).frameRate >=
				myAnimation[ANIM_FIRE].length * myAnimation.GetClip(ANIM_FIRE).frameRate - 1)
				{
					arrowScript[arrowID].fire();
					// Switches between arrow 0 and arrow 1.
					if(arrowID == 0)
					{
						arrowID++;
					}
					else{
						arrowID = 0;}
					bState = bowmanState.draw;
					state = enemyState.idle;
				}
		}
	
	private void die()
	{
		// The arrows are destroyed here because they are separate scene objects created in Start.
		if(arrow[0] != null)
		{
			Destroy(arrow[0]);
		}
		if(arrow[1] != null)
		{
			Destroy(arrow[1]);
		}
		base.die();
	}
	
	private void win()
	{
		if(arrow[0] != null)
		{
			Destroy(arrow[0]);
		}
		if(arrow[1] != null)
		{
			Destroy(arrow[1]);
		}
		base.win();
	}
}
