/*
 * Each physics step turns toward the object tagged Player, found once in Start. It sets isOriented
 * and a cyan colour when the yaw lies within ten degrees of 0, 90, 180 or 270; elsewhere the flag
 * is cleared and the colour is yellow.
 */
using UnityEngine;

public class HagsAngleRadar : MonoBehaviour
{
    public float AngleOfAttack;

    public GameObject playerTarget;
    public MeshRenderer meshRendererFlag;

    public bool isOriented;
    

    // Start is called before the first frame update
    void Start()
    {
        playerTarget = GameObject.FindWithTag("Player");
        meshRendererFlag.material.color = Color.yellow;
    }

    private void FixedUpdate()
    {
        // Unlike AngleRadar, no null or found check guards this, so a Player-tagged object has to
        // exist when Start runs.
        Vector3 targetDir = playerTarget.transform.position - this.transform.position;
        this.transform.rotation = Quaternion.LookRotation(targetDir);

        if (this.transform.rotation.eulerAngles.y >= 350 && this.transform.rotation.eulerAngles.y <= 360 || this.transform.rotation.eulerAngles.y >= 0 && this.transform.rotation.eulerAngles.y <= 10 || this.transform.rotation.eulerAngles.y >= 80 && this.transform.rotation.eulerAngles.y <= 100 || this.transform.rotation.eulerAngles.y >= 170 && this.transform.rotation.eulerAngles.y <= 190 || this.transform.rotation.eulerAngles.y >= 260 && this.transform.rotation.eulerAngles.y <= 280)
        {
            meshRendererFlag.material.color = Color.cyan;
            isOriented = true;
        }
        else
        {
            isOriented = false;
            meshRendererFlag.material.color = Color.yellow;
        }
    }
}
