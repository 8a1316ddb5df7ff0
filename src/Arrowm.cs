using UnityEngine;

/// <summary>
/// The guide arrow. Desitnation_Marker sets the target to the current marker, and the arrow turns
/// toward it every frame.
/// </summary>
public class Arrowm : MonoBehaviour
{
    public Transform target;

    void Update()
    {
        transform.LookAt(target);
    }
}
