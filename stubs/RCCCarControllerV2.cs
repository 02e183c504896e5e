// Stand-in for the car physics package's controller (not that package): the steering flags that
// Game_Manager.switch_control sets and the engine sound that Menu_Manager.sound turns off or rebuilds.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool useAccelerometerForSteer;
    public bool steeringWheelControl;
    AudioSource engineSound;

    void Start()
    {
        SoundsInitialize();
    }

    public void SoundsInitialize()
    {
        sound_off();
        engineSound = gameObject.AddComponent<AudioSource>();
        engineSound.Play();
    }

    public void sound_off()
    {
        if (engineSound)
        {
            Destroy(engineSound);
        }
    }
}
