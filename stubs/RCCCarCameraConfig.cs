// Stand-in for the car physics package's camera settings (not that package): the car's camera
// views, switched in turn.
using UnityEngine;

public class RCCCarCameraConfig : MonoBehaviour
{
    const int camera_views = 3;
    public int current_camera;

    public void switch_current_camera()
    {
        current_camera = (current_camera + 1) % camera_views;
    }
}
