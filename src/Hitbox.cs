/*
 * A kill zone: a player who collides is hit through Player.getHit, and a colliding enemy is handed
 * to GameMaster to be reset.
 */
using UnityEngine;

public class Hitbox : MonoBehaviour {

	GameMaster gamemaster;

	// Use this for initialization
	void Start () {

		gamemaster = GameObject.FindGameObjectWithTag ("GameMaster").GetComponent<GameMaster> ();

	}

	void OnCollisionEnter(Collision collision) {

		if (collision.gameObject.tag == "Player") {

			collision.gameObject.GetComponent<Player> ().getHit (999999, transform, false, false);

		}

		if (collision.gameObject.tag == "Enemy") {

			// The Enemy component is read from the collider's child named "model", not from its
			// root object.
			gamemaster.resetEnemyToStartState (collision.gameObject.transform.Find("model").GetComponent<Enemy> ());

		}
			
		



	}
}
