/*
 * Tracks a player target while playerFound is set. Every physics step it turns to face the player
 * and sets isElevated when the player's height is off the radar's half-unit level. It also sets
 * isOriented, shown in cyan, when the facing lies near one of the four axis directions.
 */
using UnityEngine;

public class AngleRadar : MonoBehaviour
{
    float offset = 0.5f;

    public float playerCurrentPosition;
    public float radarCurrentPosition;

    public GameObject playerTarget;
    public Vector3 playerTargetTransform;

    MeshRenderer meshRendererFlag;

    public bool isElevated;
    public bool isOriented;
    public bool playerFound;
    
    // Start is called before the first frame update
    void Start()
    {
        meshRendererFlag = GetComponent<MeshRenderer>();
        meshRendererFlag.material.color = Color.yellow;
    }
    
    // Update is called once per frame
    void Update()
    {

    }

    private void FixedUpdate()
    {
        if(playerTarget != null && playerFound)
        {
            // Floors the radar's height and adds half a unit: y 3.7 gives 3.5.
            radarCurrentPosition = Mathf.Floor(transform.position.y * 2 / 2) + offset;

            float radarVPlayerCurrentPositionDifference = radarCurrentPosition - playerTarget.transform.position.y;
            
            // More than 0.1 units either way counts as elevated: a level of 3.5 against a player
            // at 3.0 differs by 0.5.
            if (radarVPlayerCurrentPositionDifference > 0.1f || radarVPlayerCurrentPositionDifference < -0.1f)
            {
                isElevated = true;
            }
            else
            {
                isElevated = false;
            }
            Vector3 targetDir = playerTarget.transform.position - this.transform.position;
            this.transform.rotation = Quaternion.LookRotation(targetDir);

            // True within ten degrees of 0, 90, 180 or 270 degrees of yaw: 95 is oriented, 45 is
            // not.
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
}
