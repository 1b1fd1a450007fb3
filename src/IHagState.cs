using UnityEngine;

/// <summary>
/// The members every Hag state shares; StatePatternHag runs the current one.
/// </summary>
public interface IHagState
{
    void UpdateState();

    void OnTriggerEnter(Collider other);

    void OnTriggerExit(Collider other);
}
