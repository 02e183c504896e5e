using UnityEngine;

/// <summary>
/// Holds the sound and music on/off flags as 0 or 1. They are read from data_utility on start.
/// </summary>
public class AudioSetting : MonoBehaviour
{
    public static int background = 1;
    public static int soundEffects = 1;

    void Start()
    {
        // Volume is muted while the settings load, then set back to full.
        AudioListener.volume = 0;//to startup without music
        soundEffects = data_utility.instance.sound;
        background = data_utility.instance.music;
        AudioListener.volume = 1;
    }

    //turns sound /SFX on and off when u press ON/OFF Button and save it even after quitting
    public static int ToggleSaveSoundEffectsSettings()
    {
        // 1 - value turns 1 into 0 and 0 into 1. The static field is not updated here; the method
        // returns the saved value.
        PlayerPrefs.SetInt("SFX", 1 - soundEffects);
        PlayerPrefs.Save();

        return PlayerPrefs.GetInt("SFX");
    }

    // turns background music on or off and save it even after quitting
    public static int ToggleSaveBackgroundSoundSettings()
    {
        // Same 0/1 flip as the SFX toggle, stored under "BackgroundSound".
        PlayerPrefs.SetInt("BackgroundSound", 1 - background);
        PlayerPrefs.Save();

        return PlayerPrefs.GetInt("BackgroundSound");
    }

}
