using UnityEngine;

/// <summary>
/// The Hag's tower room: her seven attack positions, and whether the player is inside the
/// gallery trigger on this object.
/// </summary>
public class HagsTower3_RoomManager : MonoBehaviour
{
    public static HagsTower3_RoomManager instance;

    public GameObject AttackPosition1, AttackPosition2, AttackPosition3, AttackPosition4, AttackPosition5, AttackPosition6, AttackPosition7;

    public bool playerIsInGallery;

    void Awake()
    {
        instance = this;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerIsInGallery = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerIsInGallery = false;
        }
    }
}
