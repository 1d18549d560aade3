/*
 * Drives a sword enemy that picks one of two attack clips each time it leaves idle and hits the
 * player when the clip ends. Update dispatches on the inherited state. Idle chooses between
 * closing in and attacking, and attack always returns to idle.
 */
using UnityEngine;

public class EnemyNinja : Enemy {


	private static string ANIM_ATTACK_1 = "overhead_sword_attack";
	private static string ANIM_ATTACK_2 = "spin_attack";

	private int attackMove = 1;
	
	// Use this for initialization
	void Start () {
	
		base.Start();
		myAnimation[ANIM_ATTACK_1].speed = .75f;
		myAnimation[ANIM_ATTACK_2].speed = .75f;
	}
	
	// Update is called once per frame
	void Update () {
	
		base.Update ();
		switch (state)
		{
			case enemyState.idle:
			idle ();
			return;
			
			case enemyState.attack:
			attack ();
			return;
			
			default:
			return;
		}
	}
	
	private void idle()
	{
		base.idle ();
		
		if (Vector3.Distance(myTransform.position, player.transform.position) > maxDistance)
		{
			myRigid.WakeUp();
			state = enemyState.moveToPlayer;
		}
		
		else
		{
			// The int overload of Random.Range excludes its upper bound, so this gives 0, 1 or 2.
			// The values 0 and 1 pick the overhead attack and 2 picks the spin.
			attackMove = Random.Range(0,3);
			state = enemyState.attack;
		}
	}

	private void attack()
	{
		lookatPlayer();
		
		string animationName = ANIM_ATTACK_1;
		
		switch (attackMove)
		{
			case 0: animationName = ANIM_ATTACK_1; break;
			case 1: animationName = ANIM_ATTACK_1; break;
			
			case 2: animationName = ANIM_ATTACK_2; break;
			case 3: animationName = ANIM_ATTACK_2; break;
			
			default: break;
		}
		
		myAnimation.Play (animationName);
		
		if (myAnimation[animationName].time * myAnimation.GetClip(animationName).frameRate >=
			myAnimation[animationName].length * myAnimation.GetClip(animationName).frameRate - 1)
			{
				// The hit lands only if the player is still in range when the clip finishes.
				if (Vector3.Distance (myTransform.position, player.transform.position) <= maxDistance)
				{
					player.GetComponent<Player>().getHit(damage, myTransform, true, true);
				}
				// Rewinds the clip so the next Play of the same attack starts from its first
				// frame.
				myAnimation[animationName].time = 0;
				state = enemyState.idle;
			}
	}
}
