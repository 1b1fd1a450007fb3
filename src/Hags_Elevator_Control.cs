using UnityEngine;

/// <summary>
/// The lift up the Hag's tower; it opens and runs as the other lifts do.
/// </summary>
public class Hags_Elevator_Control : Elevator_Control_Plus
{
}
