/*
 * Holds a character's clan choice and runs its special attack. setup maps an integer to a clan,
 * swaps the body material and decides whether a special exists. doSpecialAttack hides the ready
 * indicator and dispatches on the clan to an ice burst, a fire burst or lightning strikes on
 * living enemies, each optionally flashing overlayEffect. setIndicatorColor plays the ready sound
 * and tints the indicator for the clan, and getCurParticleSystem exposes the emitter used for ice
 * or fire. Awake must run first, since it caches the renderer and the two audio sources.
 */
using UnityEngine;
using System.Collections.Generic;

public class Clan : MonoBehaviour
{
    //general Clan settings
    public SkinnedMeshRenderer myRenderer;
    /// <summary>
    /// This array is indexed by the clan's enum value, so it needs one entry per clans member in
    /// order: brown, blue, red, yellow.
    /// </summary>
    [SerializeField] private Material[] clanMaterials;
    public enum clans { brown, blue, red, yellow };

    //special attack values
    public ParticleSystem specialIndicator;
    public int specialDamage = 1;

    //Special Indicator Settings
    [Header("Special Colors")]
    [SerializeField] private Color defColor;
    [SerializeField] private Color fireColor, iceColor, lightningColor;

    //assigned by tank so that overlay changes for player
    [HideInInspector] public OverlayColorEffecter overlayEffect;

    //special particles
    [Header("Special Particles")]
    [SerializeField] private ParticleSystem fireBreath;
    [SerializeField] private ParticleSystem iceShards;
    [SerializeField] private GameObject[] lightnings;
    /// <summary>
    /// Index of the next pooled lightning object; it wraps to zero before use once it passes the
    /// end of lightnings.
    /// </summary>
    private int curLightning;

    //sounds
    private AudioSource fireSound, iceSound;
    [SerializeField] private AudioClip lightningSound, specialReadySound;

    //is special unlocked yet?
    public bool hasSpecial = false;
    public clans selectedClan;

    //hard-coded shitty values
    private int lightningStrikes = 3;

    private void Awake()
    {
        myRenderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        fireSound = fireBreath.GetComponent<AudioSource>();
        iceSound = iceShards.GetComponent<AudioSource>();
    }

    public void setup(int clanID)
    {
        //set clan depending on what number was assigned
        selectedClan = (clans)clanID;
        // clanID is expected in the range 0 to 3, which covers the clans values, because
        // clanMaterials is indexed with it directly.
        myRenderer.material = clanMaterials[(int)selectedClan];

        if (selectedClan != clans.brown)
            hasSpecial = true;
        else
            hasSpecial = false; //samurai has no special skills
    }

    //generic function to activate special attack passed through as int
    public void doSpecialAttack(int burst)
    {
        //turn off indicator
        if (specialIndicator.isPlaying)
        {
            specialIndicator.Stop();
        }
        if (specialIndicator.gameObject.activeSelf)
        {
            specialIndicator.gameObject.SetActive(false);
        }

        //do the attack
        switch (selectedClan)
        {
            case clans.brown:
                break;
            case clans.blue:
                // Blue and red emit 50 particles per burst unit, so burst 2 emits 100.
                special_blue(50*burst);
                break;
            case clans.red:
                special_red(50 * burst);
                break;
            case clans.yellow:
                // Yellow passes a strike cap instead: with lightningStrikes 3 and burst 1, the cap
                // is 4.
                special_yellow(lightningStrikes + burst);
                break;
            default:
                break;
        }
    }

    //manual debug: this is now an on-use particle instead of OnParticleCollision
    private void special_blue(int burst)
    {
        // Nothing is emitted, played or flashed while iceShards reports that it is already
        // playing.
        if (!iceShards.isPlaying)
        {
            iceShards.Emit(burst);
            iceSound.Play();
            //NOTE: a little vibrate effect
            if (overlayEffect != null)
            {
                overlayEffect.doEffect(Color.blue, 0.3f);
            }
        }
    }

    //manual debug: this is now an on-use particle instead of OnParticleCollision
    private void special_red(int burst)
    {
        if (!fireBreath.isPlaying)
        {
            fireBreath.Emit(burst);
            fireSound.Play();
            //NOTE: a little vibrate effect
            if (overlayEffect != null)
            {
                overlayEffect.doEffect(Color.red, 0.3f);
            }
        }
    }

    //lightning strikes that deal generic damage
    private void special_yellow(int burst)
    {
        // The lightning clip goes through the fire-breath audio source as a one-shot, so it can
        // overlap a fire sound already playing.
        fireSound.PlayOneShot(lightningSound);
        // This collects every active Enemy in the scene.
        Enemy[] enemies = FindObjectsOfType<Enemy>();

        //make a list out of these enemies and take out all of the dead one
        List<Enemy> temp = new List<Enemy>();
        foreach (Enemy enemy in enemies)
        {
            if (enemy.health > 0)
            {
                temp.Add(enemy);
            }
        }

        //remove dying ones from regular array
        enemies = temp.ToArray();

        //however many targets around there are
        //take lightnings and cycle through them to assign to enemies in the scene
        if (enemies.Length <= burst)
        {
            foreach (Enemy target in enemies)
            {
                //activate the next lightning
                if (curLightning > lightnings.Length - 1) //don't make it go out of bounds
                {
                    curLightning = 0;
                }
                // Each reused lightning has its timer reset, is enabled and is placed 28 units
                // above its target.
                lightnings[curLightning].GetComponent<LightningSprite>().resetTime();
                lightnings[curLightning].SetActive(true);
                lightnings[curLightning].transform.position = new Vector3(target.transform.position.x, target.transform.position.y + 28, target.transform.position.z);

                //substract health in enemy
                target.getHit(99999, false, false, true);

                //mark the next lightning for launch
                curLightning++;
            }
        }
        else
        {
            for (int x = 0; x < burst; x++) //go by burst count
            {
                //activate the next lightning
                if (curLightning > lightnings.Length - 1) //don't make it go out of bounds
                {
                    curLightning = 0;
                }
                lightnings[curLightning].GetComponent<LightningSprite>().resetTime();
                lightnings[curLightning].SetActive(true);
                lightnings[curLightning].transform.position = new Vector3(enemies[x].transform.position.x, enemies[x].transform.position.y + 28, enemies[x].transform.position.z);

                //substract health in enemy
                enemies[x].getHit(99999, false, false, true);

                //mark the next lightning for launch
                curLightning++;
            }
        }

        //NOTE: a little vibrate effect
        if (overlayEffect != null)
        {
            overlayEffect.doEffect(Color.yellow, 0.5f);
        }
    }

    public ParticleSystem getCurParticleSystem()
    {
        // Brown, yellow and any unknown value return null, so callers must handle a missing
        // system.
        switch (selectedClan)
        {
            case clans.brown:
                return null; //samurai has no special system
            case clans.blue:
                return iceShards;
            case clans.red:
                return fireBreath;
            case clans.yellow:
                return null; //lightnings have no visible particle system countdown
            default:
                return null; //samurai has no special system either
        }
    }

    public void setIndicatorColor()
    {
        // The ready sound plays on every call, even when the color is already correct.
        fireSound.PlayOneShot(specialReadySound);

        switch (selectedClan)
        {
            case clans.brown:
                // startColor is only written when it differs from the clan's color, and brown uses
                // defColor.
                if (specialIndicator.startColor != defColor)
                {
                    specialIndicator.startColor = defColor;
                }
                break;
            case clans.blue:
                if (specialIndicator.startColor != iceColor)
                {
                    specialIndicator.startColor = iceColor;
                }
                break;
            case clans.red:
                if (specialIndicator.startColor != fireColor)
                {
                    specialIndicator.startColor = fireColor;
                }
                break;
            case clans.yellow:
                if (specialIndicator.startColor != lightningColor)
                {
                    specialIndicator.startColor = lightningColor;
                }
                break;
            default:
                break;
        }
    }
}
