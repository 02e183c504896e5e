/*
 * Plays race levels in the host and checks the Game_Manager flow: start and countdown, pause,
 * restart, finish, timer failure, revive and reposition offers, purchases, controls and effects.
 * Race loads a level and waits long enough for the start animation to end. YunBuAdManager reports
 * a video as ready and ends it at once unless video_ready is cleared, which is how tests pick the
 * video or no-video path. Time.timeScale tells the states apart: 0 paused or frozen, 0.2 slowed
 * behind a dialog, 1 running.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests : Play
{
    static Game_Manager Game => Game_Manager.instance;
    /// <summary>
    /// The vehicle the manager switched on for this race; tests move and inspect it directly.
    /// </summary>
    static GameObject Car => Game.current_car;

    string Race(string level = "Level1")
    {
        // Three seconds is past the point, about 2.66 s in the first test, where the countdown
        // flag is set and the Animator is gone.
        return Load(level, 3);
    }

    [Fact]
    public void race_start_activates_the_chosen_car_and_the_countdown()
    {
        // Score and vehicle number are set before loading so that start-up reads them.
        PlayerPrefs.SetInt("scores", 42);
        Store_Manager.current_vehicle_no = 2;
        // The chosen vehicle switches on between 0.1 and 0.16 s after load, still animated; by
        // 2.66 s the Animator is removed and the countdown flag is set.
        Load("Level1", 0.04f);
        Do("wait 0.06");
        Assert.False(Shown("all_vehicles2"));
        Do("wait 0.06");
        Assert.True(Shown("all_vehicles2") && Car.GetComponent<Animator>() != null && !Game.isCount_Down);
        Assert.Equal(GameObject.Find("StartCheckPoint").transform, Car.GetComponent<BikeControl>().spawn_point);
        Do("wait 2.5");
        Assert.True(Car.GetComponent<Animator>() == null && Game.isCount_Down);
        Assert.True(Get<Button>("RepositionBtn").interactable && Get<Button>("watchVideo_Button").interactable);
        Assert.Equal(42, Game_Manager.score);
        // With no video ready, both video-linked buttons start disabled.
        YunBuAdManager.Instance.video_ready = false;
        Race();
        Assert.False(Get<Button>("RepositionBtn").interactable || Get<Button>("watchVideo_Button").interactable);
    }

    [Fact]
    public void pause_and_resume_by_button_and_back_key()
    {
        Race();
        // Pause shows an interstitial, stops time and swaps the game panel for the pause panel.
        Assert.Contains("interstitial pause", Do("click Game_Manager.onPauseClick"));
        Assert.True(Time.timeScale == 0 && Shown("pauseDialogue") && !Shown("gamePlayDialogue") && !Game.isCount_Down);
        // Kept to prove that the timer runs again after resume.
        string timer = Get<Text>("timer_text").text;
        Assert.Contains("sound:", Do("click Game_Manager.onResumeClick", "wait 1.1"));
        Assert.True(Time.timeScale == 1 && !Shown("pauseDialogue") && Shown("gamePlayDialogue"));
        Assert.NotEqual(timer, Get<Text>("timer_text").text);
        // Escape pauses the same way, and a second escape resumes.
        Assert.Contains("sound:", Do("key escape"));
        Assert.True(Time.timeScale == 0 && Shown("pauseDialogue"));
        Do("key escape");
        Assert.True(Time.timeScale == 1 && Shown("gamePlayDialogue"));
        // Escape while paused restores both time and audio volume to 1.
        Do("click Game_Manager.onPauseClick", "key escape");
        Assert.True(Time.timeScale == 1 && AudioListener.volume == 1);
    }

    [Fact]
    public void restart_puts_everything_back_in_place()
    {
        Race();
        // Dirties the race first: a prop falls, both free repositions are used, a revive happens
        // and the car is moved far away.
        Do("touch fall_objs0", "click Game_Manager.Reposition_Vehicle", "click Game_Manager.Reposition_Vehicle");
        Do("click Game_Manager.respawn_vehicle", "click Game_Manager.Revive_chance", "wait 2");
        Car.transform.position = new Vector3(5, 5, 200);
        Do("click Game_Manager.onRestartClick");
        // Restart resets reset_chance to 1, play status, spawn position (0, 1, 0), panels, the
        // full "5:00" timer and the fallen prop's freeze.
        Assert.Equal(1, Game.reset_chance);
        Assert.Equal(Game_Manager.GameStatus.Game_Play, Game.current_Status);
        Assert.Equal(new Vector3(0, 1, 0), Car.transform.position);
        Assert.True(Shown("gamePlayDialogue") && !Shown("respawnDialogue") && !Shown("failedDialogue"));
        Assert.Equal("5:00", Get<Text>("timer_text").text);
        Rigidbody prop = Get<Rigidbody>("fall_objs0");
        Assert.False(prop.useGravity);
        Assert.NotEqual(RigidbodyConstraints.None, prop.constraints);
        // The reposition count is reset too: two uses pass again without the offer dialog.
        Do("click Game_Manager.Reposition_Vehicle", "click Game_Manager.Reposition_Vehicle");
        Assert.False(Shown("repositionDialogue"));
    }

    [Fact]
    public void menu_or_next_after_a_finish_opens_the_levels_panel()
    {
        Race();
        // After the finish, Menu shows a loading panel but Level1 is still loaded at 3.9 s; by 4.4
        // s the Menu scene has the level list open.
        string output = Do("touch Finish", "wait 1", "click Game_Manager.onMenuClick", "wait 2.9");
        Assert.True(Shown("loading_panel") && Application.loadedLevelName == "Level1");
        output += Do("wait 0.5");
        Assert.True(Application.loadedLevelName == "Menu" && Shown("levelsDialogue"));
        // No error was printed on the way.
        Assert.DoesNotContain("Error", output);
        Race("Level4");
        // Next from Level4 also lands on the menu's level list, with the scrollbar value set to
        // 0.51.
        Do("touch Finish", "wait 1", "click Game_Manager.onNextClick", "wait 3.5");
        Assert.True(Application.loadedLevelName == "Menu" && Shown("levelsDialogue"));
        Assert.Equal(0.51f, Get<Scrollbar>("level_scrollbar").value);
    }

    [Fact]
    public void timer_counts_down_pitches_up_and_fails_at_zero()
    {
        Race();
        // Forced to 1:00, the text reads 0:59 just over a second later.
        Timer.timer_instance.minutes = 1;
        Timer.timer_instance.seconds = 0;
        Do("wait 1.05");
        Assert.Equal("0:59", Get<Text>("timer_text").text);
        // Worked values: 42 to 41 s keeps pitch 1, while 40 s shows "0:40" with pitch 1.5.
        Timer.timer_instance.seconds = 42;
        Do("wait 1");
        Assert.Equal(1, Get<AudioSource>("MainCamera").pitch);
        Do("wait 1");
        Assert.Equal("0:40", Get<Text>("timer_text").text);
        Assert.Equal(1.5f, Get<AudioSource>("MainCamera").pitch);
        // 41 more seconds run the clock out: the failed dialog shows and the pitch returns to 1.
        Do("wait 41");
        Assert.True(Shown("failedDialogue") && Get<AudioSource>("MainCamera").pitch == 1);
    }

    [Fact]
    public void finish_unlocks_rewards_and_freezes()
    {
        // Finishing shows the complete dialog and slows time to 0.2; about a second later time
        // stops at 0.
        Race("Level9");
        Do("touch Finish");
        Assert.True(Shown("completeDialogue") && !Shown("gamePlayDialogue") && Time.timeScale == 0.2f);
        Do("wait 1.1");
        Assert.Equal(0, Time.timeScale);
        // On a fresh save, finishing Level1 gives total_cash 40000 and unlocks level2, both kept
        // after NewRun.
        Race("Level1");
        Do("touch Finish");
        NewRun();
        Assert.Equal(40000, Data.total_cash);
        Assert.Equal(1, Data.level2);
    }

    [Fact]
    public void back_key_on_the_revive_offer_fails_the_race()
    {
        Race();
        // Escape on the revive offer fails the race: a sound plays, the failed dialog shows,
        // volume goes to 0, and time slows to 0.2, then stops.
        Do("click Game_Manager.respawn_vehicle");
        Assert.Contains("sound:", Do("key escape"));
        Assert.True(Shown("failedDialogue") && !Shown("respawnDialogue") && AudioListener.volume == 0 && Time.timeScale == 0.2f);
        Do("wait 1.1");
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void free_revive_first_then_video_revive()
    {
        Race();
        // Moved ahead so that a revive visibly returns the car to z 0.
        Car.transform.position = new Vector3(0, 0, 100);
        Do("click Game_Manager.respawn_vehicle");
        // The first revive is free: respawn_Button is shown, the video button is hidden and the
        // label has the free-revive text.
        Assert.True(Shown("respawnDialogue") && Shown("respawn_Button") && !Shown("watchVideo_Button"));
        Assert.Equal("免费复活", Get<Text>("watch_video_text").text);
        Do("click Game_Manager.Revive_chance", "wait 1.1");
        Assert.True(!Shown("respawnDialogue") && Shown("gamePlayDialogue") && Car.transform.position.z == 0);
        // Escape now pauses, so the revive left the race in normal play.
        Do("key escape");
        Assert.True(Shown("pauseDialogue"));
        Do("key escape");
        Car.transform.position = new Vector3(0, 0, 100);
        // The second revive needs a video: only the video button is offered.
        Do("click Game_Manager.respawn_vehicle");
        Assert.True(Shown("watchVideo_Button") && !Shown("respawn_Button"));
        YunBuAdManager.Instance.video_ready = false;
        // With no video, the dialog stays and loading_text reads "Video Not Found!" by 0.7 s.
        Do("click Game_Manager.watch_videoTo_Revice", "wait 0.7");
        Assert.True(Shown("respawnDialogue") && Get<Text>("loading_text").text == "Video Not Found!");
        YunBuAdManager.Instance.video_ready = true;
        // With a video ready, the revive goes through: the offer closes, the car is back at z 0
        // and play resumes, while the output includes "video failed".
        Assert.Contains("video failed", Do("click Game_Manager.watch_videoTo_Revice", "wait 1.1"));
        Assert.True(!Shown("respawnDialogue") && Car.transform.position.z == 0 && Game.isCount_Down);
        Assert.Equal(Game_Manager.GameStatus.Game_Play, Game.current_Status);
        // The race can still be finished after a video revive.
        Do("wait 1", "touch Finish");
        Assert.True(Shown("completeDialogue"));
    }

    [Fact]
    public void two_free_repositions_then_the_video_one()
    {
        Race();
        // Each free reposition lifts the car one unit from spawn y 1: 1 to 2 to 3.
        Do("click Game_Manager.Reposition_Vehicle", "click Game_Manager.Reposition_Vehicle");
        Assert.Equal(3, Car.transform.position.y);
        Do("click Game_Manager.Reposition_Vehicle");
        // The third opens the offer and slows time instead of moving the car.
        Assert.True(Shown("repositionDialogue") && Time.timeScale == 0.2f && Car.transform.position.y == 3);
        YunBuAdManager.Instance.video_ready = false;
        Do("click Game_Manager.watch_videoTo_Reposition");
        // Without a video the text stays "Loading" and the offer stays open.
        Assert.Equal("Loading", Get<Text>("loading_text_repo").text);
        YunBuAdManager.Instance.video_ready = true;
        Do("click Game_Manager.watch_videoTo_Reposition");
        // With a video the offer closes, time runs at 1 and the car is lifted to y 4.
        Assert.True(!Shown("repositionDialogue") && Time.timeScale == 1 && Car.transform.position.y == 4);
        Assert.Equal(Game_Manager.GameStatus.Game_Play, Game.current_Status);
        Do("click Game_Manager.Reposition_Vehicle");
        Assert.True(Shown("repositionDialogue"));
        // grant_Reward_InGamePlay also closes the offer and lifts the car, to y 5.
        Do("click Game_Manager.grant_Reward_InGamePlay");
        Assert.True(!Shown("repositionDialogue") && Car.transform.position.y == 5);
        // Left unanswered, the offer turns into a failure within 7 s.
        Do("click Game_Manager.Reposition_Vehicle", "wait 7");
        Assert.True(!Shown("repositionDialogue") && Shown("failedDialogue"));
    }

    [Fact]
    public void all_time_revive_and_reposition_purchases()
    {
        Race();
        // Both purchases are refused, print "not paid" and leave both flags false.
        Assert.Contains("not paid", Do("click Game_Manager.Purchase_RespawnAllTime", "click Game_Manager.Purchase_RepositionAllTime"));
        Assert.False(Data.isRespawnAllTime || Data.isRepositionAllTime);
        Billing.SetPaysForTests(true);
        // Once paid, revive-all-time offers the free respawn button on later revives.
        Do("click Game_Manager.Purchase_RespawnAllTime", "wait 1.1", "click Game_Manager.respawn_vehicle");
        Assert.True(Data.isRespawnAllTime && Shown("respawn_Button"));
        Do("click Game_Manager.Revive_chance");
        // Three repositions use both free ones and open the offer; buying from there closes it and
        // play continues past 7 s.
        for (int i = 0; i < 3; i++)
            Do("click Game_Manager.Reposition_Vehicle");
        Do("click Game_Manager.Purchase_RepositionAllTime", "wait 7");
        Assert.True(Data.isRepositionAllTime && Shown("gamePlayDialogue") && !Shown("repositionDialogue") && !Shown("failedDialogue"));
        Assert.Equal(Game_Manager.GameStatus.Game_Play, Game.current_Status);
        for (int i = 0; i < 4; i++)
            Do("click Game_Manager.Reposition_Vehicle");
        // With the purchase, every reposition lifts the car, ending at y 8.
        Assert.Equal(8, Car.transform.position.y);
    }

    [Fact]
    public void control_cycle_camera_switch_and_share()
    {
        Race();
        RCCCarControllerV2 car = Car.GetComponent<RCCCarControllerV2>();
        // switch_control cycles three modes: accelerometer with the button image hidden, steering
        // wheel with sprite 2, then buttons with sprite 0.
        Do("click Game_Manager.switch_control");
        Assert.True(car.useAccelerometerForSteer && !car.steeringWheelControl && !Shown("button_bg_image"));
        Do("click Game_Manager.switch_control");
        Assert.True(!car.useAccelerometerForSteer && car.steeringWheelControl);
        Assert.Equal("control_switch_sprites2", Get<Image>("control_switch_Button").sprite.name);
        Do("click Game_Manager.switch_control");
        Assert.True(!car.useAccelerometerForSteer && !car.steeringWheelControl && Shown("button_bg_image"));
        Assert.Equal("control_switch_sprites0", Get<Image>("control_switch_Button").sprite.name);
        Do("click Game_Manager.switch_Camera");
        // One switch_Camera click moves from camera 0 to camera 1.
        Assert.Equal(1, Car.GetComponent<RCCCarCameraConfig>().current_camera);
        Assert.Contains("OpenURL \"\"", Do("click Game_Manager.fbShare"));
    }

    [Fact]
    public void hits_spawn_short_lived_particles_but_not_at_the_finish()
    {
        Race();
        // A prop hit and an activator touch together leave a single hit particle, which is gone
        // within 2 s; touching Finish spawns none.
        Do("touch fall_objs0", "touch environment_activator");
        Assert.Single(Engine.objects, o => o.name == "hit_particle(Clone)");
        Do("wait 2");
        Assert.DoesNotContain(Engine.objects, o => o.name == "hit_particle(Clone)");
        Do("touch Finish");
        Assert.DoesNotContain(Engine.objects, o => o.name == "hit_particle(Clone)");
    }

    [Fact]
    public void boost_particles_and_sound()
    {
        Race();
        // boost_enable shows or hides the particles; the boost sound volume follows on and off
        // only while sound is on.
        Do("click boost_effect.boost_enable true");
        Assert.True(Shown("boost_particles"));
        Do("click boost_effect.boost_enable false");
        Assert.False(Shown("boost_particles"));
        AudioSource boost = Get<AudioSource>("PlaySound");
        Do("click PlaySound.off_boost_sound");
        Assert.Equal(0, boost.volume);
        Do("click PlaySound.play_boost_sound");
        Assert.Equal(1, boost.volume);
        Data.sound = 0;
        Do("click PlaySound.off_boost_sound", "click PlaySound.play_boost_sound");
        Assert.Equal(0, boost.volume);
    }

    [Fact]
    public void environment_activator_switches_upcoming_objects_on()
    {
        Race();
        Assert.False(Shown("upcoming_objects"));
        Do("touch environment_activator");
        Assert.True(Shown("upcoming_objects"));
    }

    [Fact]
    public void props_fall_when_touched_and_reset_frozen()
    {
        Race();
        // Moved out of place, then touched: gravity turns on and all constraints are released.
        Any("fall_objs0").transform.localPosition = new Vector3(1, -20, 50);
        Do("touch fall_objs0");
        Rigidbody prop = Get<Rigidbody>("fall_objs0");
        Assert.True(prop.useGravity && prop.constraints == RigidbodyConstraints.None);
        // Reset turns gravity off, sets local position (0, 2, 50) and restores constraints value
        // 126.
        Do("click reset_rigid_positions.reset_position");
        Assert.False(prop.useGravity);
        Assert.Equal(new Vector3(0, 2, 50), prop.transform.localPosition);
        Assert.Equal((RigidbodyConstraints)126, prop.constraints);
    }

    [Fact]
    public void pulsing_button_and_fade_out_closing_the_offer()
    {
        Race();
        Transform button = Any("RepositionBtn").transform;
        // The reposition button pulses: scale is above 1.05 at 0.1 s, smaller at 0.45 s and larger
        // again at 0.95 s.
        Do("wait 0.1");
        float big = button.localScale.x;
        Do("wait 0.35");
        float small = button.localScale.x;
        Do("wait 0.5");
        Assert.True(big > 1.05f && small < big && button.localScale.x > small);
        // The revive offer's fade image is between 0.8 and 0.9 filled after 1 s, and the offer
        // ends in failure within 6 more seconds.
        Do("click Game_Manager.respawn_vehicle", "wait 1");
        Assert.InRange(Get<Image>("fade_out").fillAmount, 0.8f, 0.9f);
        Do("wait 6");
        Assert.True(!Shown("respawnDialogue") && Shown("failedDialogue"));
    }

    [Fact]
    public void play_sound_only_while_sound_is_on()
    {
        Race();
        AudioSource source = Get<AudioSource>("MainCamera");
        // PlayOneSound prints at once; the clip-at-point and effect calls show up after a short
        // wait.
        Assert.Contains("sound: buttonOneSound", Do("click PlaySound.PlayOneSound"));
        PlaySound.instance.PlayClipAtPoint(PlaySound.instance.buttonWhooshSound, Vector3.up);
        PlaySound.PlayEffect(source, PlaySound.instance.buttonTwoSound);
        Assert.Contains("sound: buttonWhooshSound\nsound: buttonTwoSound", Do("wait 0.02"));
        // PauseBgMusic stops the music; soundCheck and BgMusicCheck then apply music on and sound
        // off from Data.
        Do("click PlaySound.PauseBgMusic");
        Assert.False(Get<AudioSource>("awakeAudioSources0").isPlaying);
        Data.sound = 0;
        Data.music = 1;
        Do("click PlaySound.soundCheck", "click PlaySound.BgMusicCheck");
        Assert.True(Get<AudioSource>("awakeAudioSources0").isPlaying && !Get<AudioSource>("awakeSoundSources0").isPlaying);
        PlaySound.PlayOneShot(source, PlaySound.instance.buttonTwoSound);
        // With sound off, one-shots and button sounds print nothing.
        Assert.DoesNotContain("sound:", Do("click PlaySound.PlayButtonSound", "click PlaySound.PlayTwoSound"));
    }
}
