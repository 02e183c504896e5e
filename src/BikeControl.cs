using UnityEngine;

/// <summary>
/// Puts the race car back: at its checkpoint (restart and revive) or on its wheels where it is
/// (the reposition button).
/// </summary>
public class BikeControl : MonoBehaviour
{
    public Transform spawn_point;

    public void resetCar_at_CheckPoint()
    {
        transform.position = spawn_point.position;
        transform.rotation = spawn_point.rotation;
    }

    /// <summary>
    /// Upright, keeping its heading, and a little above the track so it drops back onto it.
    /// </summary>
    public void resetCarPosition()
    {
        transform.position = transform.position + Vector3.up;
        transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
    }
}
