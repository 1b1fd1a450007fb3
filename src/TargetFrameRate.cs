/*
 * Turns off vSync so Unity honours a frame rate cap, and reapplies target whenever it changes.
 */
using UnityEngine;

public class TargetFrameRate : MonoBehaviour
{
    public int target = 30;

    void Start() {
        QualitySettings.vSyncCount = 0;
    }

    void Update() {
        if (target != Application.targetFrameRate) {
            Application.targetFrameRate = target;
        }
    }
}
