/*
 * A breakable prop. When the Player touches its trigger during idle_attack or slide_attack, it
 * plays a sound, hides the listed objects, plays its particles and turns off its collider. It
 * restores itself once GameMaster's state returns to init.
 */
using UnityEngine;

public class DestructableObject : MonoBehaviour {

    private GameMaster gamemaster;
    private Player player;

    [SerializeField]
    private GameObject[] objectsToDisable;
    [SerializeField]
    private ParticleSystem[] particles;

    private BoxCollider myCollider;

    [SerializeField]
    private AudioClip destructSound;

    private bool destroyed = false;

	// Use this for initialization
	void Start () {
        myCollider = GetComponent<BoxCollider>();
        gamemaster = GameObject.FindGameObjectWithTag("GameMaster").GetComponent<GameMaster>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }
	
	// Update is called once per frame
	void Update () {
		// Restoring happens only after a destruction, and only while GameMaster is in init.
		if (destroyed && gamemaster.gameState == GameMaster.state.init)
        {
            fixMe();
        }
	}

    private void destroyMe()
    {
        if (destructSound != null)
        {
            // soundWildCard is an AudioSource shared through GameMaster. The clip is swapped only
            // if it differs, and a clip already playing is rewound rather than started again.
            if (gamemaster.soundWildCard.clip != destructSound)
            {
                gamemaster.soundWildCard.clip = destructSound;
            }

            if (!gamemaster.soundWildCard.isPlaying)
            {
                gamemaster.soundWildCard.Play();
            }
            else
            {
                gamemaster.soundWildCard.time = 0f;
            }
        }

        foreach (GameObject aGO in objectsToDisable)
        {
            if (aGO.activeSelf)
            {
                aGO.SetActive(false);
            }
        }

        foreach (ParticleSystem aParticle in particles)
        {
            aParticle.Play();
        }

        myCollider.enabled = false;
        destroyed = true;
    }

    private void fixMe()
    {
        foreach (GameObject aGO in objectsToDisable)
        {
            if (!aGO.activeSelf)
            {
                aGO.SetActive(true);
            }
        }

        myCollider.enabled = true;
        destroyed = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!destroyed && other.transform.tag == "Player")
        {
            if (player.state == Player.playerState.idle_attack || player.state == Player.playerState.slide_attack)
            {
                destroyMe();
            }
        }
    }

    /// <summary>
    /// Exit is checked as well, so a player who enters in another state and starts attacking before
    /// leaving still breaks the object.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (!destroyed && other.transform.tag == "Player")
        {
            if (player.state == Player.playerState.idle_attack || player.state == Player.playerState.slide_attack)
            {
                destroyMe();
            }
        }
    }
}
