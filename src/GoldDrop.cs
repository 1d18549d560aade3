/*
 * A collectable gold drop that counts frames until the player may pick it up and until it expires.
 * On player contact it awards its amount through GameMaster, then floats a "+amount" text upward
 * and removes itself once the text has risen and the pickup sound has ended.
 */
using UnityEngine;

public class GoldDrop : MonoBehaviour {

	private GameMaster gamemaster;
	private int gold;
	private bool goldGiven;
	private int timeToDeath;
	private AudioSource sound;

	/// <summary>
	/// This counts frames, not seconds, so the delay depends on frame rate; pickable turns true
	/// only after the count drops below zero, about 21 frames after spawning.
	/// </summary>
	private int timeBeforePickable = 20;

	[SerializeField]
	private ParticleSystem particles;
	private BoxCollider collider;

	private bool pickable;

	private Transform txtAmountTrans;
	private TextMesh txtAmount;


	// Use this for initialization
	void Start () {

		gamemaster = GameObject.FindGameObjectWithTag("GameMaster").GetComponent<GameMaster>();
		sound = GetComponent<AudioSource>();
		collider = GetComponent<BoxCollider>();
		// The amount comes from GameMaster at spawn and is the value shown in the floating text.
		setGold(gamemaster.getCurrentGoldCurrentcy());
		timeToDeath = 700;

		txtAmountTrans = transform.Find("txtAmount");
		txtAmount = txtAmountTrans.GetComponent<TextMesh> ();
		txtAmount.text = "+" + gold;
		txtAmountTrans.GetComponent<MeshRenderer> ().sortingOrder = 13;
	
	}


	// Update is called once per frame
	void Update () {
		

		if (!goldGiven) {
			
			if (timeToDeath < 0) {
				Destroy (gameObject);
			} else {
				timeToDeath--;
			}

			if (timeBeforePickable < 0) {
				
				if (!pickable) {
					pickable = true;
				}

			} else {
				timeBeforePickable--;
			}

		} else {
			
			// The text rises 20 units per second, so it clears the 20-unit height after about one
			// second; after that the object waits for the pickup sound to finish.
			if (txtAmountTrans.position.y > transform.position.y + 20) {

				if (!sound.isPlaying) {
					Destroy (gameObject);
				}

			} else {
				txtAmountTrans.Translate (Vector3.up * 20 * Time.deltaTime);
				txtAmountTrans.LookAt (Camera.main.transform.position);
			}
				

		}



	}

	void OnTriggerEnter(Collider other) {

		if (other.transform.tag == "Player") {
			if (pickable) {
				// goldGiven and the disabled collider stop a second trigger from paying out twice.
				if (!goldGiven) {
					gamemaster.giveGoldToPlayer (gold);
					collider.enabled = false;
					Destroy (particles.gameObject);
					sound.pitch = Random.Range (0.9f, 1.3f);
					sound.Play ();
					txtAmountTrans.gameObject.SetActive (true);
					goldGiven = true;
				}
			} 
		}
	}

	public void setGold(int value) {
		gold = value;
	}

}
