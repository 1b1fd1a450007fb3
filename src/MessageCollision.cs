/*
 * isColliding is true while an object tagged Player is inside this trigger.
 */
using UnityEngine;

public class MessageCollision : MonoBehaviour
{
    public bool isColliding;

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
            isColliding = true;
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
            isColliding = false;
    }
}
