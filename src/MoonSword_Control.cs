/*
 * The player's swing: fires Swing on the sword arms, marks ActionDetector.currentEnemy as hit if
 * it carries a guardian or Hag state machine, and re-enables the button after swingLength seconds.
 */
using UnityEngine;

public class MoonSword_Control : MonoBehaviour
{
    public float swingLength = 1f;

    /// <summary>
    /// One swing per press; PressableButton stays false until the swing ends, so ActionDetector
    /// sends no second swing meanwhile.
    /// </summary>
    public void SwingAway()
    {
        ActionDetector.instance.isActivated = false;
        ActionDetector.instance.PressableButton = false;
        ActionDetector.instance.moonSwordArmsAnimator.SetTrigger("Swing");
        GameObject enemy = ActionDetector.instance.currentEnemy;
        if (enemy.GetComponent<StatePatternGuardian>())
        {
            enemy.GetComponent<StatePatternGuardian>().isTakingDamage = true;
            // The hit point is the enemy's own position; FightStateHag spawns the damage particles
            // there.
            enemy.GetComponent<StatePatternGuardian>().collisionPoint = enemy.transform.position;
        }
        if (enemy.GetComponent<StatePatternHag>())
        {
            enemy.GetComponent<StatePatternHag>().isTakingDamage = true;
            enemy.GetComponent<StatePatternHag>().collisionPoint = enemy.transform.position;
        }
        // Invoke looks up EndSwing by its name, so renaming that method would leave
        // PressableButton false.
        Invoke("EndSwing", swingLength);
    }

    void EndSwing()
    {
        ActionDetector.instance.PressableButton = true;
    }
}
