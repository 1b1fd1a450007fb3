/*
 * Activates a crystal ball. ActivateCrystalBall fires its animation, clears ActionDetector's
 * isActivated flag and retags the object Wall. It then starts two coroutines that, after
 * animLength seconds, add 100 mana through HealthManager and spawn a pop effect above the ball.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrystalBall_Control : MonoBehaviour
{
    public bool crystalOn;

    private Animator Crystal_Ball_ControllerRef;

    /// <summary>
    /// Delay for both coroutines; Start keeps whatever value the Inspector gives.
    /// </summary>
    public float animLength = 1.0f;
    public Vector3 offset = new Vector3(0, 0.5f, 0);
    


    // Start is called before the first frame update
    void Start()
    {
        Crystal_Ball_ControllerRef = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ActivateCrystalBall()
    {
        Crystal_Ball_ControllerRef.SetTrigger("Activate");
        ActionDetector.instance.isActivated = false;
        crystalOn = true;
        tag = "Wall";
        StartCoroutine(IncrementMana(100));
        StartCoroutine(ParticleEffect());
    }

    public IEnumerator IncrementMana(int amount)
    {
        yield return new WaitForSeconds(animLength);
        HealthManager.instance.IncrementMana(amount);
    }

    public IEnumerator ParticleEffect()
    {

        yield return new WaitForSeconds(animLength);
        // Create Fx
        GameObject prefab = Resources.Load("Pickups/PR_Pickup_Pop") as GameObject;
        GameObject clone = Instantiate(prefab, transform.position, Quaternion.identity);
        clone.transform.parent = transform;
        // Raised by offset to half a unit above the pivot; no sound is played.
        clone.transform.position = transform.position + offset;
    }
}
