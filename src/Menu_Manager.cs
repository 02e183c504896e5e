/*
 * Drives the main menu. On Start it matches the sound, music, remove-ads and quality controls to
 * data_utility, and opens either the menu or the level list depending on Game_Manager.isLevelShow.
 * Panel changes play a named legacy Animation clip forward or in reverse. Invoke then hides the
 * panel and opens the next one after the clip length. isClickable is a shared gate: gated buttons
 * return early while it is false, transitions close it, and delayed Invokes reopen it. Settings
 * changes write data_utility, save, reload the file, then tell PlaySound to refresh.
 */
using UnityEngine;
using UnityEngine.UI;


public class Menu_Manager : MonoBehaviour
{

    public static Menu_Manager instance;

    bool isEscape;
    /// <summary>
    /// Starts as true, but Start also schedules isClickable_setTrue after one second.
    /// </summary>
    bool isClickable = true;
    public GameObject menu;
    public GameObject quitDialogue;
    public GameObject levelsDialogue;
    public GameObject settingDialogue;
    public GameObject settingBar;
    public GameObject loading_panel;
    public GameObject soundOn;
    public GameObject soundOff;
    public GameObject musicOn;
    public GameObject musicOff;
    public GameObject car;
    public Dropdown quality_dropdown;
    int current_quality_value = -1;
    public GameObject remove_Ads_obj;

    void Start()
    {
        instance = this;
        Time.timeScale = 1f;

        isEscape = false;
        // The sound icons follow the saved sound flag.
        soundOn.SetActive(data_utility.instance.sound == 1);
        // A sound value other than 0 or 1 hides both icons.
        soundOff.SetActive(data_utility.instance.sound == 0);

        // A music value other than 0 or 1 leaves both icons in their scene state.
        if (data_utility.instance.music == 1)
        {
            musicOn.SetActive(true);
            musicOff.SetActive(false);
        }
        else if (data_utility.instance.music == 0)
        {
            musicOn.SetActive(false);
            musicOff.SetActive(true);
        }

        if (data_utility.instance.Remove_ads && remove_Ads_obj)
        {
            remove_Ads_obj.SetActive(false);
        }

        // This branch opens the level list directly and does not touch the setting or quit
        // dialogs.
        if (Game_Manager.isLevelShow)
        {
            levelsDialogue.SetActive(true);
            menu.SetActive(false);
            PlaySound.instance.PlayButtonSound();
        }
        else
        {
            menu.SetActive(true);
            levelsDialogue.SetActive(false);
            settingDialogue.SetActive(false);
            quitDialogue.SetActive(false);
        }

        // current_quality_value starts at -1, which is no quality level, so the saved quality is
        // always applied and shown in the dropdown.
        if (current_quality_value != QualitySettings.GetQualityLevel())
        {
            // The saved quality_value is used directly as the quality index and as the dropdown
            // index, so quality_dropdown must be assigned.
            QualitySettings.SetQualityLevel(data_utility.instance.quality_value);
            current_quality_value = data_utility.instance.quality_value;
            quality_dropdown.value = current_quality_value;
        }
        // Reopens the gate one second after Start.
        Invoke("isClickable_setTrue", 1f);

        // Keeps the device screen from dimming while this scene runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }


    // Update is called once per frame
    void Update()
    {
        // Two Escape presses are needed. The first shows a toast and arms isBackPressedOnce. The
        // second calls ShowExit and disarms the flag. The flag has no timeout, so the second press
        // counts however long after the first it comes.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isBackPressedOnce)
            {
                LorroFenAdManager.Instance.ShowToast("再按一次退出游戏");
                isBackPressedOnce = true;
            }
            else if (isBackPressedOnce)
            {
                LorroFenAdManager.Instance.ShowExit();
                isBackPressedOnce = false;
            }
        }
    }

    private bool isBackPressedOnce = false;
    void isClickable_setTrue()
    {
        isClickable = true;
    }
    void isClickable_setFalse()
    {
        isClickable = false;
    }

    /// <summary>
    /// Reverse play sets speed to -1 and time to the clip's end, so the clip runs end to start.
    /// disable_menu then hides the menu after one clip length. Forward play activates the object
    /// first so the clip can run from time 0. The menu needs an Animation component with a clip
    /// named "menu".
    /// </summary>
    void menu_animation(bool isFWD)
    {
        Animation anim = menu.GetComponent<Animation>();
        if (!isFWD)
        {
            anim["menu"].speed = -1;
            anim["menu"].time = anim["menu"].length;
            anim.Play("menu");
            Invoke("disable_menu", anim["menu"].length);
        }
        else
        {
            menu.SetActive(true);
            anim["menu"].speed = 1;
            anim["menu"].time = 0;
            anim.Play("menu");
        }
    }

    void disable_menu()
    {
        menu.SetActive(false);
    }
    void enable_menu()
    {
        menu_animation(true);
    }
    void quit_animation(bool isFWD)
    {
        Animation anim = quitDialogue.GetComponent<Animation>();
        if (!isFWD)
        {
            anim["quit_panel"].speed = -1f;
            anim["quit_panel"].time = anim["quit_panel"].length;
            anim.Play("quit_panel");
            Invoke("disable_quit", anim["quit_panel"].length);
        }
        else
        {
            quitDialogue.SetActive(true);
            anim["quit_panel"].speed = 1;
            anim["quit_panel"].time = 0;
            anim.Play("quit_panel");
        }
    }
    /// <summary>
    /// Hiding the quit panel always brings the menu back with its forward animation.
    /// </summary>
    void disable_quit()
    {
        quitDialogue.SetActive(false);
        menu_animation(true);
    }
    void enable_quit()
    {
        quit_animation(true);
    }

    void levels_animation(bool isFWD)
    {
        Animation anim = levelsDialogue.GetComponent<Animation>();
        if (!isFWD)
        {
            anim["levels"].speed = -1f;
            anim["levels"].time = anim["levels"].length;
            anim.Play("levels");
            Invoke("disable_levels", anim["levels"].length);
        }
        else
        {
            levelsDialogue.SetActive(true);
            anim["levels"].speed = 1;
            anim["levels"].time = 0;
            anim.Play("levels");
        }
    }
    /// <summary>
    /// Unlike disable_quit, this does not reopen the menu. backToMenu schedules that with its own
    /// Invoke.
    /// </summary>
    void disable_levels()
    {
        levelsDialogue.SetActive(false);
    }
    void enable_levels()
    {
        levels_animation(true);
    }

    /// <summary>
    /// Closes the gate, reverses the menu, and opens the level list after one menu clip length. The
    /// gate reopens at a fixed 1.9 s. For example, with a 0.8 s clip the level list starts at 0.8 s
    /// and buttons respond again at 1.9 s.
    /// </summary>
    public void play()
    {
        if (!isClickable)
        {
            return;
        }

        isClickable = false;
        menu_animation(false);
        Invoke("enable_levels", menu.GetComponent<Animation>()["menu"].length);
        Invoke("isClickable_setTrue", 1.9f);
        PlaySound.instance.PlayButtonSound();
        LorroFenAdManager.Instance.ShowBanner(48, "level");
    }
    public void more()
    {
        if (!isClickable)
        {
            return;
        }

        PlaySound.instance.PlayButtonSound();

    }

    public void share()
    {
        if (!isClickable)
        {
            return;
        }
        PlaySound.instance.PlayButtonSound();
    }

    public void fbShare()
    {
        Application.OpenURL(string.Empty);
        PlaySound.instance.PlayButtonSound();
    }

    /// <summary>
    /// Uses isClickable as the open state of the settings bar. With the gate open, it shows the bar
    /// and closes the gate, so other gated buttons are ignored while the bar is up. A second call
    /// hides the bar and reopens the gate.
    /// </summary>
    public void setting()
    {
        if (isClickable)
        {
            settingBar.SetActive(true);
            PlaySound.instance.PlayButtonSound();
            isClickable = false;
        }
        else
        {
            settingBar.SetActive(false);
            isClickable = true;
        }
    }

    /// <summary>
    /// Does not close the gate itself. It reverses the level list and restores the menu after one
    /// "levels" clip length.
    /// </summary>
    public void backToMenu()
    {
        if (!isClickable)
        {
            return;
        }

        levels_animation(false);
        Invoke("enable_menu", levelsDialogue.GetComponent<Animation>()["levels"].length);
        settingDialogue.SetActive(false);
        PlaySound.instance.PlayButtonSound();

    }



    /// <summary>
    /// Reverses the quit panel. disable_quit then brings the menu back.
    /// </summary>
    public void noButton()
    {
        if (!isClickable)
        {
            return;
        }

        isEscape = false;
        quit_animation(false);
        PlaySound.instance.PlayButtonSound();
    }
    public void yesButton()
    {
        if (!isClickable)
        {
            return;
        }
        PlaySound.instance.PlayButtonSound();
    }

    /// <summary>
    /// Both branches write the flag, save, reload and swap the icons. They then have PlaySound play
    /// or pause its effect sources, and silence or reinitialize the car's sounds if a car is
    /// assigned. The button click plays last and checks the new flag, so it is heard after turning
    /// sound on and not after turning it off.
    /// </summary>
    public void sound(bool status)
    {
        if (!status)
        {
            data_utility.instance.sound = 0;
            data_utility.instance.save_data();
            data_utility.instance.load_file();
            soundOff.SetActive(!status);
            soundOn.SetActive(status);
            PlaySound.instance.soundCheck();
            if (car)
                car.GetComponent<RCCCarControllerV2>().sound_off();
        }
        else
        {
            data_utility.instance.sound = 1;
            data_utility.instance.save_data();
            data_utility.instance.load_file();
            soundOff.SetActive(!status);
            soundOn.SetActive(status);
            PlaySound.instance.soundCheck();
            if (car)
                car.GetComponent<RCCCarControllerV2>().SoundsInitialize();
        }
        PlaySound.instance.PlayButtonSound();
    }
    /// <summary>
    /// Same pattern as sound. BgMusicCheck plays or pauses the background sources according to the
    /// new flag.
    /// </summary>
    public void music(bool status)
    {

        if (!status)
        {
            data_utility.instance.music = 0;
            data_utility.instance.save_data();
            data_utility.instance.load_file();
            PlaySound.instance.BgMusicCheck();
            musicOff.SetActive(!status);
            musicOn.SetActive(status);

        }
        else
        {
            data_utility.instance.music = 1;
            data_utility.instance.save_data();
            data_utility.instance.load_file();
            PlaySound.instance.BgMusicCheck();
            musicOff.SetActive(!status);
            musicOn.SetActive(status);
        }
        PlaySound.instance.PlayButtonSound();

    }

    /// <summary>
    /// Dropdown values 0 to 5 select the same quality level. Any other value leaves the quality
    /// unchanged, but that value is still stored and saved.
    /// </summary>
    public void quality_Setting()
    {
        switch (quality_dropdown.value)
        {

            case 0:
                QualitySettings.SetQualityLevel(0);
                break;

            case 1:
                QualitySettings.SetQualityLevel(1);
                break;

            case 2:
                QualitySettings.SetQualityLevel(2);
                break;

            case 3:
                QualitySettings.SetQualityLevel(3);
                break;

            case 4:
                QualitySettings.SetQualityLevel(4);
                break;

            case 5:
                QualitySettings.SetQualityLevel(5);
                break;
        }
        current_quality_value = quality_dropdown.value;
        data_utility.instance.quality_value = quality_dropdown.value;
        data_utility.instance.save_data();
        data_utility.instance.load_file();
        PlaySound.instance.PlayButtonSound();
    }

    /// <summary>
    /// Passes RemoveAds_Succeed to Billing.Purchase as the callback for the "remove_ads" product.
    /// </summary>
    public void PurchaseRemoveAds()
    {
        Billing.Purchase("remove_ads", RemoveAds_Succeed);
    }

    /// <summary>
    /// Saves the flag and hides the remove-ads button. Start also hides the button on later loads
    /// when the flag is set.
    /// </summary>
    public void RemoveAds_Succeed()
    {
        data_utility.instance.Remove_ads = true;
        data_utility.instance.save_data();
        data_utility.instance.load_file();
        if (remove_Ads_obj)
        {
            remove_Ads_obj.SetActive(false);
        }

    }
}
