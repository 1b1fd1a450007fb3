using UnityEngine;

/// <summary>
/// The members every guardian state shares; StatePatternGuardian runs the current one.
/// </summary>
public interface IGuardianState
{
    void UpdateState();

    void OnTriggerEnter(Collider other);

    void OnTriggerExit(Collider other);

    void ToPatrolState();

    void ToAlertState();

    void ToChaseState();

    void ToFightState();

    void ToBackStepState();

    void ToPauseState();
}
