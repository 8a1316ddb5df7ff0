using UnityEngine;

/// <summary>
/// Holds the level timer's value. Desitnation_Marker adds bonus time to it at checkpoints.
/// </summary>
public class TimeScript : MonoBehaviour
{
    public float TimerVal;
}
