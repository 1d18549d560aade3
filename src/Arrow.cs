/*
 * Drives a reusable arrow projectile. readyUp resets it to a visible, harmless idle state. fire
 * then enables the collider, trail and sound, and starts it moving along its local right axis each
 * frame. The first collision with a Player-tagged object while moving deals one point of damage
 * and hides the arrow through deactivate.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    [SerializeField] private int moveSpeed = 15;
    [SerializeField] private ParticleSystem particleTrail;
    private int damage = 1;
    /// <summary>
    /// This flag gates both movement and damage, so collisions before fire or after deactivate are
    /// ignored.
    /// </summary>
    private bool isRunning = false;
    private Transform myTransform;
    private BoxCollider collider;
    private MeshRenderer renderer;
    private AudioSource fireSound;

    // Use this for initialization
    void Start()
    {
        myTransform = transform;
        collider = GetComponent<BoxCollider>();
        renderer = GetComponent<MeshRenderer>();
        fireSound = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isRunning)
        {
            myTransform.Translate(Vector3.right * moveSpeed * Time.deltaTime);
        }
    }

    public void readyUp()
    {
        isRunning = false;
        if (particleTrail.isPlaying)
        {
            particleTrail.Stop();
        }
        if (collider.enabled)
        {
            collider.enabled = false;
        }
        if (!renderer.enabled)
        {
            renderer.enabled = true;
        }
        if (fireSound.isPlaying)
        {
            fireSound.Stop();
        }
    }

    public void deactivate()
    {
        if (particleTrail.isPlaying)
        {
            particleTrail.Stop();
        }
        isRunning = false;
        if (collider.enabled)
        {
            collider.enabled = false;
        }
        if (renderer.enabled)
        {
            renderer.enabled = false;
        }
    }

    public void fire()
    {
        // readyUp stops any running sound first, so Play below restarts it, and it keeps isRunning
        // false until setup is done.
        readyUp();
        beginParticle();
        if (!collider.enabled)
        {
            collider.enabled = true;
        }
        fireSound.Play();
        isRunning = true;
    }

    public void beginParticle()
    {
        if (!particleTrail.isPlaying)
        {
            particleTrail.Play();
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // The tag is checked before GetComponent, so any Player-tagged object is expected to carry
        // a Player component.
        if (collision.transform.tag == "Player" && isRunning)
        {
            Player player = collision.transform.GetComponent<Player>();
            player.getHit(damage, myTransform, true, false);
            deactivate();
        }
    }
}
