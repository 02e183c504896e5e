/*
 * Drives the menu and level list through Host commands and checks what is shown, printed and
 * saved. Each test starts on a fresh run; Shown finds only active objects, while Any also reaches
 * inactive ones through activeSelf. NewRun after an action proves that a setting reached the save
 * and not just memory. A printed "sound:" marks a played click sound, so its absence shows that a
 * click was ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void menu_start_applies_saved_music_ads_quality_or_shows_levels()
    {
        // Fresh save defaults: the menu is visible, music is on, the remove-ads offer is shown and
        // the level list is closed.
        Assert.True(Shown("menu") && Shown("musicOn") && !Shown("musicOff") && Shown("remove_Ads_obj") && !Shown("levelsDialogue"));
        Data.music = 0;
        Data.Remove_ads = true;
        Data.quality_value = 1;
        // Reloading the scene makes the menu apply the changed data again: music off, ads offer
        // hidden, quality level 1.
        Load("Menu");
        Assert.True(!Shown("musicOn") && Shown("musicOff") && !Shown("remove_Ads_obj"));
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        // With isLevelShow set, the menu opens straight on the level list.
        Game_Manager.isLevelShow = true;
        Load("Menu");
        Assert.True(Shown("levelsDialogue") && !Shown("menu"));
    }

    [Fact]
    public void play_opens_levels_after_menu_clip_and_blocks_clicks()
    {
        // Play prints a banner call at once but swaps panels only after the menu clip: the menu is
        // still up at 0.7 s and the levels are up at 0.9 s.
        Assert.Contains("banner level", Do("click Menu_Manager.play"));
        Do("wait 0.7");
        Assert.True(Shown("menu") && !Shown("levelsDialogue"));
        Do("wait 0.2");
        Assert.True(!Shown("menu") && Shown("levelsDialogue"));
        // Clicks during the transition play no sound; one second later the same button responds.
        Assert.DoesNotContain("sound:", Do("click Menu_Manager.more"));
        Do("wait 1");
        Assert.Contains("sound:", Do("click Menu_Manager.more"));
        Do("click Menu_Manager.backToMenu", "wait 0.7");
        Assert.True(Shown("menu") && !Shown("levelsDialogue"));
    }

    [Fact]
    public void setting_bar_toggles_and_blocks_other_buttons()
    {
        // Waits past the opening clip first; while the setting bar is open, other buttons play no
        // sound.
        Do("wait 1.1", "click Menu_Manager.setting");
        Assert.True(Shown("settingBar"));
        Assert.DoesNotContain("sound:", Do("click Menu_Manager.share"));
        Do("click Menu_Manager.setting");
        Assert.False(Shown("settingBar"));
        Assert.Contains("sound:", Do("click Menu_Manager.share"));
    }

    [Fact]
    public void sound_off_and_on()
    {
        // A null entry sits before the real source, so toggling sound must cope with empty slots.
        PlaySound.instance.awakeSoundSources = new[] { null, Get<AudioSource>("awakeSoundSources0") };
        Assert.DoesNotContain("sound:", Do("click Menu_Manager.sound false"));
        Assert.False(Get<AudioSource>("awakeSoundSources0").isPlaying);
        // While sound is off the car object has no AudioSource; turning sound on gives it one that
        // plays.
        Assert.Null(Get<AudioSource>("car"));
        NewRun();
        Assert.Equal(0, Data.sound);
        Assert.Contains("sound:", Do("click Menu_Manager.sound true"));
        Assert.True(Get<AudioSource>("awakeSoundSources0").isPlaying && Get<AudioSource>("car").isPlaying);
        Assert.True(Shown("soundOn") && !Shown("soundOff"));
    }

    [Fact]
    public void music_off_and_on()
    {
        PlaySound.instance.awakeAudioSources = new[] { null, Get<AudioSource>("awakeAudioSources0") };
        Do("click Menu_Manager.music false");
        Assert.False(Get<AudioSource>("awakeAudioSources0").isPlaying);
        NewRun();
        Assert.Equal(0, Data.music);
        Do("click Menu_Manager.music true");
        Assert.True(Get<AudioSource>("awakeAudioSources0").isPlaying && Shown("musicOn"));
    }

    [Fact]
    public void quality_dropdown_sets_and_saves_the_level()
    {
        // The dropdown value takes effect only when quality_Setting is clicked, and it is saved as
        // quality_value.
        Do("click Menu_Manager.setting", "set quality_dropdown 4", "click Menu_Manager.quality_Setting");
        Assert.Equal(4, QualitySettings.GetQualityLevel());
        NewRun();
        Assert.Equal(4, Data.quality_value);
    }

    [Fact]
    public void back_key_toast_then_exit_prompt()
    {
        // The first back press only shows a toast; a second press prints the exit prompt.
        Assert.Contains("toast 再按一次退出游戏", Do("key escape"));
        Assert.Contains("exit prompt", Do("key escape"));
    }

    [Fact]
    public void quit_dialog_buttons()
    {
        Any("quitDialogue").SetActive(true);
        Any("menu").SetActive(false);
        Do("click Menu_Manager.noButton", "wait 0.6");
        Assert.True(!Shown("quitDialogue") && Shown("menu"));
        // Yes, more and share each play one click sound, so splitting on "sound:" gives four
        // pieces and 4 - 1 = 3 markers.
        Assert.Equal(3, Do("click Menu_Manager.yesButton", "click Menu_Manager.more", "click Menu_Manager.share").Split("sound:").Length - 1);
        // The share opens an empty URL and then plays the click sound.
        Assert.Contains("OpenURL \"\"\nsound:", Do("click Menu_Manager.fbShare"));
    }

    [Fact]
    public void remove_ads_unpaid_then_paid()
    {
        // Billing refuses by default, so the offer stays and Remove_ads stays false until
        // SetPaysForTests(true).
        Assert.Contains("not paid", Do("click Menu_Manager.PurchaseRemoveAds"));
        Assert.True(Shown("remove_Ads_obj") && !Data.Remove_ads);
        Billing.SetPaysForTests(true);
        Do("click Menu_Manager.PurchaseRemoveAds");
        Assert.False(Shown("remove_Ads_obj"));
        NewRun();
        Assert.True(Data.Remove_ads);
    }

    [Fact]
    public void level_list_locks_and_all_levels_purchase()
    {
        // On a fresh save only the first entry is unlocked, so entry i stands for level i + 1.
        Do("wait 0.2");
        Assert.True(!Any("locked_level0").activeSelf && Any("locked_level1").activeSelf);
        Data.isPurchasedAllLevels = true;
        Load("Menu");
        // After the all-levels purchase entries 0 to 7 are open, entry 8 stays locked and the
        // offer is hidden; NewRun shows level8 was saved as 1.
        Assert.True(!Any("locked_level7").activeSelf && Any("locked_level8").activeSelf && !Any("Unlock_Alllevel_Obj").activeSelf);
        NewRun();
        Assert.Equal(1, Data.level8);
    }

    [Fact]
    public void load_level_locked_unlocked_level9_and_beyond()
    {
        Do("click Menu_Manager.play", "wait 1");
        // Level2 is locked: the banner is hidden but no loading panel appears.
        Assert.Contains("banner hidden", Do("click Level_Screen.Load_level Level2", "wait 0.1"));
        Assert.False(Shown("loadingPanel"));
        Data.level9 = 1;
        // Level10 lies past Level9 and only shows more_levels_text, which is gone within a second.
        Do("click Level_Screen.Load_level Level9", "click Level_Screen.Load_level Level10");
        Assert.True(Shown("more_levels_text") && !Shown("loadingPanel"));
        Do("wait 1");
        Assert.False(Shown("more_levels_text"));
        // An unlocked level shows the loading panel, records selected_level and switches to the
        // Store scene between 3.9 and 4.1 s.
        Do("click Level_Screen.Load_level Level1", "wait 3.9");
        Assert.True(Shown("loadingPanel") && Store_Manager.selected_level == "Level1");
        Do("wait 0.2");
        Assert.Equal("Store", Application.loadedLevelName);
    }

    [Fact]
    public void audio_setting_reads_data_and_toggles_prefs()
    {
        // AudioSetting takes soundEffects from Data on scene load; each toggle flips its own
        // PlayerPrefs key and prints the new value, here sound effects 0 to 1.
        Data.sound = 0;
        Load("Menu");
        Assert.Equal(0, AudioSetting.soundEffects);
        Assert.Contains("returned 1", Do("click AudioSetting.ToggleSaveSoundEffectsSettings"));
        Assert.Contains("returned 0", Do("click AudioSetting.ToggleSaveBackgroundSoundSettings"));
        NewRun();
        Assert.Equal(1, PlayerPrefs.GetInt("SFX"));
        Assert.True(PlayerPrefs.HasKey("BackgroundSound"));
    }
}
