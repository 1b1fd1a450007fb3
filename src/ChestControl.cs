/*
 * Turns a chest into a one-shot pickup. OpenChest plays the opening sound and animation, clears
 * the ActionDetector flag, marks the chest open and spawns the chosen item. ShowItem loads that
 * item's prefab from Resources, parents it to the chest and starts coroutines. Each coroutine
 * waits animLength seconds, then changes health or mana through the HealthManager singleton or
 * shows a pop effect with a sound. The coroutines all start in the same frame and wait equally, so
 * their effects land together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChestControl : MonoBehaviour
{
    bool isColliding;
    /// <summary>
    /// Set true by OpenChest and never cleared here.
    /// </summary>
    public bool chestOpen;

    private Animator Castle_Chest_ControllerRef;
    /// <summary>
    /// Raises the pop effect half a unit above the chest's pivot.
    /// </summary>
    public Vector3 offset = new Vector3(0, 0.5f, 0);
    /// <summary>
    /// Chosen per chest in the Inspector; each name is also the prefab file name under
    /// Resources/Pickups.
    /// </summary>
    public Pickup Item;
    public enum Pickup { PR_Badhealth_Fish, PR_Evil_Eyes, PR_Health_Apple, PR_Health_Cake, PR_Health_Pie, PR_Health_Vial, PR_Magic_EvilGem, PR_Magic_Ogham, PR_Magic_Vial };
    /// <summary>
    /// Mana given by PR_Magic_Vial; the other amounts are inline in ShowItem.
    /// </summary>
    int potionManaAmount = 100;

    /// <summary>
    /// Delay before every item effect; Start sets it to 2, replacing any Inspector value.
    /// </summary>
    public float animLength;
    #region AUDIO
    public AudioSource SFX_Chest_Source;
    public AudioClip SFX_OpenChest;
    public AudioClip SFX_PickupWarble;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        Castle_Chest_ControllerRef = GetComponent<Animator>();
        animLength = 2.0f;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Needs the Animator cached by Start. The open clip is assigned before Play because the same
    /// source later plays the warble.
    /// </summary>
    public void OpenChest()
    {
        SFX_Chest_Source.clip = SFX_OpenChest;
        SFX_Chest_Source.Play();
        // Activate Chest Opening Animation

        Castle_Chest_ControllerRef.SetTrigger("isOpened");
        ActionDetector.instance.isActivated = false;
        chestOpen = true;
        // Retagging as Wall changes how tag checks classify the chest once it is open.
        tag = "Wall";

        // Runs after the animation trigger, so each animLength delay counts from the start of the
        // opening.
        ShowItem();

    }

    public void ShowItem()
    {
        // Each case spawns its prefab at the chest, parents it there and starts its stat changes.
        // For example, PR_Health_Cake gives +50 health and -20 mana after 2 seconds. Harmful items
        // use ParticleEffectDark, PR_Evil_Eyes shows no effect, and a value outside these cases
        // spawns nothing.
        switch (Item)
        {
            case Pickup.PR_Badhealth_Fish:
                GameObject prefabBadHealthFish = Resources.Load("Pickups/PR_Badhealth_Fish") as GameObject;
                GameObject cloneBadHealthFish = Instantiate(prefabBadHealthFish, transform.position, Quaternion.identity);
                // As a child the item moves with the chest and is destroyed with it.
                cloneBadHealthFish.transform.parent = transform;
                StartCoroutine(DecrementHealth(10));
                StartCoroutine(ParticleEffectDark());
                break;

            case Pickup.PR_Evil_Eyes:
                GameObject prefabEvilEyes = Resources.Load("Pickups/PR_Evil_Eyes") as GameObject;
                GameObject cloneEvilEyes = Instantiate(prefabEvilEyes, transform.position, Quaternion.identity);
                cloneEvilEyes.transform.parent = transform;
                StartCoroutine(DecrementHealth(20));
                break;

            case Pickup.PR_Health_Apple:
                GameObject prefabHealthApple = Resources.Load("Pickups/PR_Health_Apple") as GameObject;
                GameObject cloneHealthApple = Instantiate(prefabHealthApple, transform.position, Quaternion.identity);
                cloneHealthApple.transform.parent = transform;
                StartCoroutine(IncrementHealth(60));
                StartCoroutine(ParticleEffect());
                break;

            case Pickup.PR_Health_Cake:
                GameObject prefabHealthCake = Resources.Load("Pickups/PR_Health_Cake") as GameObject;
                GameObject cloneHealthCake = Instantiate(prefabHealthCake, transform.position, Quaternion.identity);
                cloneHealthCake.transform.parent = transform;
                StartCoroutine(IncrementHealth(50));
                StartCoroutine(DecrementMana(20));
                StartCoroutine(ParticleEffect());
                break;

            case Pickup.PR_Health_Pie:
                GameObject prefabHealthPie = Resources.Load("Pickups/PR_Health_Pie") as GameObject;
                GameObject cloneHealthPie = Instantiate(prefabHealthPie, transform.position, Quaternion.identity);
                cloneHealthPie.transform.parent = transform;
                StartCoroutine(IncrementHealth(40));
                StartCoroutine(ParticleEffect());
                break;

            case Pickup.PR_Health_Vial:
                GameObject prefabHealthVial = Resources.Load("Pickups/PR_Health_Vial") as GameObject;
                GameObject cloneHealthVial = Instantiate(prefabHealthVial, transform.position, Quaternion.identity);
                cloneHealthVial.transform.parent = transform;
                StartCoroutine(IncrementHealth(100));
                StartCoroutine(ParticleEffect());
                break;

            case Pickup.PR_Magic_EvilGem:
                GameObject prefabMagicEvilGem = Resources.Load("Pickups/PR_Magic_EvilGem") as GameObject;
                GameObject cloneMagicEvilGem = Instantiate(prefabMagicEvilGem, transform.position, Quaternion.identity);
                cloneMagicEvilGem.transform.parent = transform;
                StartCoroutine(DecrementMana(20));
                StartCoroutine(DecrementHealth(10));
                StartCoroutine(ParticleEffectDark());
                break;

            case Pickup.PR_Magic_Ogham:
                GameObject prefabMagicOgham = Resources.Load("Pickups/PR_Magic_Ogham") as GameObject;
                GameObject cloneMagicOgham = Instantiate(prefabMagicOgham, transform.position, Quaternion.identity);
                cloneMagicOgham.transform.parent = transform;
                StartCoroutine(IncrementMana(50));
                StartCoroutine(ParticleEffect());
                break;

            case Pickup.PR_Magic_Vial:
                GameObject prefabMagicVial = Resources.Load("Pickups/PR_Magic_Vial") as GameObject;
                GameObject cloneMagicVial = Instantiate(prefabMagicVial, transform.position, Quaternion.identity);
                cloneMagicVial.transform.parent = transform;
                StartCoroutine(IncrementMana(potionManaAmount));
                StartCoroutine(ParticleEffect());
                break;
        }
    }

    /// <summary>
    /// Waits animLength, then passes the amount to HealthManager; no clamping is done here.
    /// </summary>
    public IEnumerator DecrementHealth(int amount)
    {
        yield return new WaitForSeconds(animLength);
        HealthManager.instance.DecrementHealth(amount);
    }

    /// <summary>
    /// Same delayed pattern, adding health.
    /// </summary>
    public IEnumerator IncrementHealth(int amount)
    {
        yield return new WaitForSeconds(animLength);
        HealthManager.instance.IncrementHealth(amount);
    }
    /// <summary>
    /// Same delayed pattern, removing mana.
    /// </summary>
    public IEnumerator DecrementMana(int amount)
    {
        yield return new WaitForSeconds(animLength);
        HealthManager.instance.DecrementMana(amount);
    }

    /// <summary>
    /// Same delayed pattern, adding mana.
    /// </summary>
    public IEnumerator IncrementMana(int amount)
    {
        yield return new WaitForSeconds(animLength);
        HealthManager.instance.IncrementMana(amount);
    }

    /// <summary>
    /// Waits animLength, spawns the light pop and plays the warble on the chest's shared
    /// AudioSource.
    /// </summary>
    public IEnumerator ParticleEffect()
    {

        yield return new WaitForSeconds(animLength);
        // Create Fx
        GameObject prefab = Resources.Load("Pickups/PR_Pickup_Pop") as GameObject;
        GameObject clone = Instantiate(prefab, transform.position, Quaternion.identity);
        clone.transform.parent = transform;
        // Instantiate places the clone at the pivot, so it is then raised by offset. A chest at
        // (3,0,5) gives a pop at (3,0.5,5).
        clone.transform.position = transform.position + offset;
        // Play restarts the source with the new clip, cutting off the open sound if it is still
        // playing.
        SFX_Chest_Source.clip = SFX_PickupWarble;
        SFX_Chest_Source.Play();

    }

    /// <summary>
    /// Same as ParticleEffect but spawns PR_Pickup_Pop_Dark.
    /// </summary>
    public IEnumerator ParticleEffectDark()
    {

        yield return new WaitForSeconds(animLength);
        // Create Fx
        GameObject prefab = Resources.Load("Pickups/PR_Pickup_Pop_Dark") as GameObject;
        GameObject clone = Instantiate(prefab, transform.position, Quaternion.identity);
        clone.transform.parent = transform;
        clone.transform.position = transform.position + offset;
        SFX_Chest_Source.clip = SFX_PickupWarble;
        SFX_Chest_Source.Play();

    }
}
