using System.Collections;
using UnityEngine;

/// <summary>
/// On the Hag: the spell she casts while levitating. casting is true while a cast runs; the spell
/// lands if the player is still in the gallery when the cast ends, and costs the player health.
/// </summary>
public class Hags_MagicAttack_Ability : MonoBehaviour
{
    public bool casting;
    public int spellDamage = 10;

    private StatePatternHag hag;

    void Awake()
    {
        hag = GetComponent<StatePatternHag>();
    }

    public void CastSpell()
    {
        if (!casting)
        {
            StartCoroutine(Cast());
        }
    }

    IEnumerator Cast()
    {
        casting = true;
        hag.animator.SetTrigger("isAttackingLevitating");

        yield return new WaitForSeconds(hag.Animation_Attack_Levitating_Length);

        if (HagsTower3_RoomManager.instance.playerIsInGallery)
        {
            HealthManager.instance.DecrementHealth(spellDamage);
        }
        casting = false;
    }
}
