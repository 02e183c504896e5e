/*
 * Runs one level's play session as a state machine over GameStatus. Awake picks the vehicle, Start
 * clears the static flags and the UI panels, and Update turns Escape presses into pause or dismiss
 * actions; it also runs the one-time handling for Game_Complete or Game_Failed and then switches
 * to Halt. The failure and revive flow passes through respawn_vehicle, Respawn_dialogue and the
 * reward methods, which are called from UI buttons, rewarded-video callbacks and purchase
 * callbacks. The countdown is shared with Timer through isCount_Down and the Timer's minutes and
 * seconds. Static fields keep their values across scene loads, so Start and reset_all reset them
 * by hand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game_Manager : MonoBehaviour {

    //Write all reference of UI button in Game_Manager

    public static Game_Manager instance;

    /// <summary>
    /// Halt means the one-time handling for a state has already run, so Update does not repeat it
    /// on the next frame.
    /// </summary>
    public enum GameStatus{Game_Play,Game_Pause,Game_Failed,Game_Complete,Game_Revive,Halt};

    public GameStatus current_Status;
    /// <summary>
    /// Toggled by Escape and by the pause button; Start and reset_all set it back to false because
    /// static values survive a scene load.
    /// </summary>
    public static bool isPause;
    public static bool isLevelShow;
    public static bool isLoadingADShow;

    public static string next_level = "";
    public string menuLevelName = "menu";

     
    public GameObject gamePlayDialogue;
    public GameObject pauseDialogue;
    public GameObject completeDialogue;
    public GameObject failedDialogue;
    public GameObject respawnDialogue;
    public GameObject respawn_Button;
    public Button watchVideo_Button;
    public Text watch_video_text;
    public GameObject button_bg_image;
    public Image control_switch_Button;
    /// <summary>
    /// switch_control reads indexes 0, 1 and 2, so this array needs at least three sprites.
    /// </summary>
    public Sprite[] control_switch_sprites;

    public GameObject loading_panel;

    /// <summary>
    /// Loaded from the "scores" PlayerPrefs key in Start when that key exists; otherwise it keeps
    /// its static value from earlier scenes.
    /// </summary>
    public static int score = 0 ;
    [HideInInspector]
    public GameObject current_car;
    public GameObject[] all_vehicles;

    public GameObject repositionDialogue;
    /// <summary>
    /// Starts at 1 and is incremented before the switch, so the first switch_control call selects
    /// mode 2 (accelerometer). Mode 3 sets it back to 0, so the cycle runs 2, 3, 1, 2 and so on.
    /// </summary>
    int vehicle_control_number = 1;

    /// <summary>
    /// 1 means a free revive is offered and 0 means only a video revive. Revive_chance sets it to 0
    /// and reset_all sets it back to 1; with the all-time purchase, respawn_vehicle forces it to 1.
    /// </summary>
    [HideInInspector]
    public int reset_chance = 1;
    /// <summary>
    /// Gate for respawn_vehicle. It is cleared on entry and set back to true only when
    /// isRespawnDelay finishes, so calls during that cooldown are ignored.
    /// </summary>
    [HideInInspector]
    public bool isRespawn = true;

    /// <summary>
    /// Set to true by Timer.Start, so only scenes with a Timer take part in the countdown save and
    /// restore.
    /// </summary>
    [HideInInspector]
    public bool isTimeBased;
    /// <summary>
    /// Timer decrements only while this is true, so pausing, halting and respawning all stop the
    /// clock by clearing it.
    /// </summary>
    [HideInInspector]
    public bool isCount_Down;
    /// <summary>
    /// Time left when the countdown first started, captured in remove_comp and restored by
    /// reset_time.
    /// </summary>
    float start_min;
    float start_Sec;
    public Text loading_text;
    public Text loading_text_repo;
    /// <summary>
    /// Label that loadingVideo_text writes into. It is chosen by whichever watch-video method found
    /// no video, and granted_reposition clears its text.
    /// </summary>
    Text loading_;

    /// <summary>
    /// Decremented before use in Reposition_Vehicle. From 3, the first two calls reach 2 and 1 and
    /// reposition for free, and the third reaches 0 and opens the dialogue. granted_reposition adds
    /// one back (giving 1), so each later call drops to 0 again and asks for a video.
    /// </summary>
    private int repositionChance = 3;

    /// <summary>
    /// Chooses between revive and reposition in grant_Reward_InGamePlay; it is cleared every time
    /// the component is enabled.
    /// </summary>
    bool isRespawnCheckPoint;

    public Button RepositionBtn;
    void OnEnable()
    {
        // Stops the screen from dimming during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        isRespawnCheckPoint = false;
    }
	void Awake () {
        // Awake runs before the Start of the scene's objects, so Timer.Start and other scripts can
        // use instance there.
        instance = this;
        // Must run before find_player_car, which Start schedules, because that method uses
        // current_car.
        enable_car();

        current_Status = GameStatus.Game_Play;
        
    }
	void Start () {

        Store_Manager.isStoreVideo = false;

        // A previous scene may have left timeScale at 0 or 0.2, so it is restored before play.
        Time.timeScale = 1;
        isPause = false;
        isLevelShow = false;
        isLoadingADShow = false;
        next_level = "";

        // Always start the game with gamePlay
        gamePlayDialogue.SetActive(true);
        pauseDialogue.SetActive(false);
        completeDialogue.SetActive(false);
        failedDialogue.SetActive(false);

        //Get the last score
		if(PlayerPrefs.HasKey("scores"))
		{
			score = PlayerPrefs.GetInt("scores");
		}
        
        // Activates the car a tenth of a second after Start.
        Invoke ("find_player_car",0.1f);

        // Button availability is decided once here from the ad manager's video state and is not
        // checked again later in this class.
        if (YunBuAdManager.Instance.HasVideo("end"))
        {
            RepositionBtn.interactable = true;
        } else
        {
            RepositionBtn.interactable = false;
        }

        if (YunBuAdManager.Instance.HasVideo("failed"))
        {
            watchVideo_Button.interactable = true;
        } else
        {
            watchVideo_Button.interactable = false;
        }
    }

    #region all private function

    /// <summary>
    /// Returns the level to its starting state: it clears the static flags, restores both chance
    /// counters and the panels, moves the car to the object named StartCheckPoint, restarts the
    /// respawn cooldown, resets falling objects and restores the timer. A StartCheckPoint object
    /// must exist in the scene.
    /// </summary>
    void reset_all()
    {
        Time.timeScale = 1;
        isPause = false;
        isLevelShow = false;
        isLoadingADShow = false;
        next_level = "";
        repositionChance = 3;

        reset_chance = 1;
        // Always start the game with gamePlay
        gamePlayDialogue.SetActive(true);
        pauseDialogue.SetActive(false);
        completeDialogue.SetActive(false);
        failedDialogue.SetActive(false);
        respawnDialogue.SetActive(false);
        if (repositionDialogue)
        {
            repositionDialogue.SetActive(false);
        }

        current_car.GetComponent<BikeControl>().spawn_point = GameObject.Find("StartCheckPoint").transform;
        current_car.GetComponent<BikeControl>().resetCar_at_CheckPoint();
        // isRespawn becomes true again only when this coroutine ends, so respawning stays blocked
        // until then.
        StartCoroutine( "isRespawnDelay");
        // The instance exists only in scenes that contain a reset_rigid_positions component, so
        // the null check skips scenes without falling objects.
        if (reset_rigid_positions.instance)
        {
            reset_rigid_positions.instance.reset_position();
        }

        reset_time();
        current_Status = GameStatus.Game_Play;
    }

    /// <summary>
    /// Affects only timed levels. It restores the values captured by remove_comp and restarts the
    /// countdown; until remove_comp has run, both stored values are 0.
    /// </summary>
    void reset_time()
    {
        if (isTimeBased)
        {
            Timer.timer_instance.minutes = start_min;
            Timer.timer_instance.seconds = start_Sec;
            isCount_Down = true;
        }

    }
    /// <summary>
    /// Uses the store's selected vehicle index, which must lie inside all_vehicles. If that slot is
    /// empty, it falls back to the scene object tagged Player.
    /// </summary>
    void enable_car()
    {
        if(all_vehicles[Store_Manager.current_vehicle_no])
        {
            current_car = all_vehicles[Store_Manager.current_vehicle_no];
        }
        else
        {
            current_car =  GameObject.FindGameObjectWithTag("Player");
        }
    }

    /// <summary>
    /// Activates the chosen car and sets its spawn point to StartCheckPoint. It also schedules
    /// remove_comp 2.4 seconds later; Invoke runs on scaled time, so that delay stretches while the
    /// game is slowed.
    /// </summary>
    void find_player_car()
    {
        current_car.SetActive(true);

        Invoke( "remove_comp",2.4f);
        current_car.GetComponent<BikeControl>().spawn_point = GameObject.Find("StartCheckPoint").transform;
    }

    /// <summary>
    /// The countdown first starts here, so the Timer still holds its starting minutes and seconds
    /// when they are captured for later resets. The car's Animator is then destroyed.
    /// </summary>
    void remove_comp()
    {
        if (isTimeBased)
        {
            start_min = Timer.timer_instance.minutes;
            start_Sec = Timer.timer_instance.seconds;
            isCount_Down = true;
        }

        Destroy(current_car.GetComponent<Animator>());

    }

    


    #endregion
    // Update is called once per frame
    void Update () {

        //Press ECS key to pause 
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            //Show the pause
            if (current_Status == GameStatus.Game_Play || current_Status == GameStatus.Game_Pause)
            {
                // Escape toggles pause only in Game_Play or Game_Pause. In other states it only
                // closes an open respawn dialogue.
                isPause = !isPause;
                // if pause true then active the pauseDialogue and deactive gameplayDialogue
                if (isPause)
                {
                    // Clearing isCount_Down stops the Timer, and timeScale 0 freezes physics and
                    // scaled time while the pause panel is shown.
                    isCount_Down = false;
                    current_Status = GameStatus.Game_Pause;
                    Time.timeScale = 0;
                    pauseDialogue.SetActive(true);
                    gamePlayDialogue.SetActive(false);
                    completeDialogue.SetActive(false);
                    failedDialogue.SetActive(false);

                    Time.timeScale = 0;
                    PlaySound.instance.PlayButtonSound();
                }
                else
                {

                    isCount_Down = true;
                    current_Status = GameStatus.Game_Play;
                    Time.timeScale = 1;
                    pauseDialogue.SetActive(false);
                    gamePlayDialogue.SetActive(true);
                    completeDialogue.SetActive(false);
                    failedDialogue.SetActive(false);
                    PlaySound.instance.PlayButtonSound();
                    AudioListener.volume = 1;
                }
            }
            else
            {
                if (respawnDialogue.activeInHierarchy)
                {
                    respawnDialogue.SetActive(false);
                    // Going to Game_Failed makes the next Update show the failed panel.
                    current_Status = GameStatus.Game_Failed;
                    PlaySound.instance.PlayButtonSound();
                }
            }
        }
		
		// Other code, such as Timer on timeout, only sets Game_Complete or Game_Failed. Switching
		// to Halt first makes this block run once; the game then runs at 0.2 speed until the
		// timeScale coroutine freezes it.
		if(current_Status == GameStatus.Game_Complete)
		{
			current_Status = GameStatus.Halt;

			isCount_Down = false;
            Time.timeScale =0.2f;

			level_completed();
			// The reward runs after level_completed has unlocked the next level, and it saves
			// both.
			level_reward();

			// time goes 0.4, 0.8 and so on up to 20, so timeScale becomes 0 after roughly fifty
			// yields.
			StartCoroutine("timeScale");

        }
        else if(current_Status == GameStatus.Game_Failed)
        {
            current_Status = GameStatus.Halt;

            isCount_Down = false;
            Time.timeScale =0.2f;

            gamePlayDialogue.SetActive(false);
            failedDialogue.SetActive(true);

			StartCoroutine("timeScale");
            // Failure mutes all audio; onResumeClick and onRestartClick set the volume back to 1.
            AudioListener.volume = 0;
        }

        boost_counter();

    }
    // It is a timer function that wait for nearly 0.5 seconds and then save the score;
    IEnumerator countScore (){
		yield return new WaitForSeconds (0.5f);
		PlayerPrefs.SetInt("scores" , score);
    }

    /// <summary>
    /// Holds the slow motion for roughly fifty yields, then freezes the game completely.
    /// </summary>
    IEnumerator timeScale()
    {
        float time = 0;
        while (time < 20)
        {
            time = time + 0.4f;
            yield return new WaitForSeconds(0);
        }


        Time.timeScale =0;
    }

    /// <summary>
    /// Same wait as timeScale, but ends by restoring normal speed after menu, next or restart.
    /// </summary>
    IEnumerator timeScale1()
    {
        float time = 0;
        while (time < 20)
        {
            time = time + 0.4f;
            yield return new WaitForSeconds(0);
        }


        Time.timeScale =1;
    }
    //show the complete dialog
    #region Level Complete/Fail

    void level_completed()
    {

        isLoadingADShow = true;
        // The current scene name decides which level is unlocked and, in level_reward, which
        // payout applies.
        string current_level = Application.loadedLevelName;
        
        if(data_utility.instance != null)
        {
            data_utility.instance.Unlock_Nextlevel(current_level);
        }
        gamePlayDialogue.SetActive(false);
        completeDialogue.SetActive(true);
        AudioListener.volume = 0;
    }

    /// <summary>
    /// Adds cash by scene name, for example 12000 for Level3. Names other than Level1 to Level9 add
    /// nothing but still save and reload the data.
    /// </summary>
    void level_reward()
    {
        switch (Application.loadedLevelName)
        {
            case "Level1":
            data_utility.instance.total_cash += 5000;
                break;

            case "Level2":
            data_utility.instance.total_cash += 8000;
                break;

            case "Level3":
            data_utility.instance.total_cash += 12000;
                break;

            case "Level4":
            data_utility.instance.total_cash += 15000;
                break;

            case "Level5":
            data_utility.instance.total_cash += 18000;
                break;

            case "Level6":
            data_utility.instance.total_cash += 20000;
                break;

            case "Level7":
            data_utility.instance.total_cash += 25000;
                break;

            case "Level8":
            data_utility.instance.total_cash += 30000;
                break;

            case "Level9":
            data_utility.instance.total_cash += 35000;
                break;

        }

        data_utility.instance.save_data();
        // Saves the new total to disk and then reads it back into data_utility.
        data_utility.instance.load_file();

    }
    #endregion

    //show menu listner
    #region On clicking listener

    public void onPauseClick()
    {
        // Status and countdown change before the toggle, so they apply even when the toggle closes
        // the pause instead of opening it.
        current_Status = GameStatus.Game_Pause;
        isCount_Down=false;
        isPause = !isPause;
        if (isPause == true)
        {
            pauseDialogue.SetActive(true);
            gamePlayDialogue.SetActive(false);
            completeDialogue.SetActive(false);
            failedDialogue.SetActive(false);
            AudioListener.volume = 0;
            Time.timeScale = 0;
        }

        PlaySound.instance.PlayButtonSound();
        // The ad call is made on every click, whether the pause opened or closed.
        YunBuAdManager.Instance.ShowInterstitial("pause");
    }
    // Resume button
    public void onResumeClick()
    {
        isCount_Down = true;
        current_Status = GameStatus.Game_Play;
        Time.timeScale = 1;
        // isPause is set directly rather than toggled, so it stays in step with Escape's toggle
        // after a resume.
        isPause = false;
        pauseDialogue.SetActive(false);
        gamePlayDialogue.SetActive(true);
        completeDialogue.SetActive(false);
        failedDialogue.SetActive(false);
        PlaySound.instance.PlayButtonSound();

        AudioListener.volume = 1;
    }

    public void onMenuClick()
    {
        // Stopping coroutines cancels any pending timeScale freeze, and timeScale must be non-zero
        // because the Invoke below runs on scaled time and would never fire at 0.
        StopAllCoroutines();
        Time.timeScale = 1;
        isLevelShow = true;
        next_level = "";
        if (loading_panel)
        {
            loading_panel.SetActive(true);
        }
        // The scene load waits three seconds behind the loading panel.
        Invoke("start_loading", 3);
        PlaySound.instance.PlayButtonSound();
        StartCoroutine("timeScale1");


        YunBuAdManager.Instance.ShowInterstitial("main");
    }

    
    void start_loading()
    {
        Application.LoadLevel(menuLevelName);
    }


    /// <summary>
    /// Also loads menuLevelName after three seconds; it differs from onMenuClick only in the ad key
    /// and in leaving next_level untouched.
    /// </summary>
    public void onNextClick()
    {
        StopAllCoroutines();

        Time.timeScale = 1;

        isLevelShow = true;
        if (loading_panel)
        {
            loading_panel.SetActive(true);
        }
        Invoke("start_loading", 3);

        StartCoroutine("timeScale1");
        PlaySound.instance.PlayButtonSound();

        YunBuAdManager.Instance.ShowInterstitial("level");
    }

    public void onRestartClick()
    {
        StopAllCoroutines();
        Time.timeScale = 1;

        // reset_all needs timeScale at 1 first, and StopAllCoroutines above cancels a pending
        // freeze that would otherwise halt the restarted run.
        reset_all();

        StartCoroutine("timeScale1");
        PlaySound.instance.PlayButtonSound();

        AudioListener.volume = 1;
    }
    #endregion

    public void fbShare()
	{
		Application.OpenURL ("");
	}

    /// <summary>
    /// Called when the vehicle is lost. Halt keeps Update from acting while the dialogue is up.
    /// reset_chance picks the offer: 0 shows only the video revive, 1 shows the free revive, and
    /// any other value goes straight to the failed flow.
    /// </summary>
    public void respawn_vehicle()
    {
       
        if (isRespawn)
        {
            isRespawn = false;
            isCount_Down = false;
            current_Status = GameStatus.Halt;

            // The all-time purchase makes every death offer the free revive.
            if (data_utility.instance.isRespawnAllTime)
            {
                reset_chance = 1;
            }
            switch (reset_chance)
            {
                case 0:
                    Respawn_dialogue(true);
                    respawn_Button.SetActive(false);

                    watchVideo_Button.gameObject.SetActive(true);
                    if (watch_video_text)
                    {
                        watch_video_text.text = "观看视频复活";
                    }

                    break;

                case 1:
                    Respawn_dialogue(true);
                    respawn_Button.SetActive(true);
                    watchVideo_Button.gameObject.SetActive(false);

                    if (watch_video_text)
                    {
                        watch_video_text.text = "免费复活";
                    }

                    break;

                default:
                    Respawn_dialogue(false);
                    break;
            }
        }
    }

    public void Reposition_Vehicle()
    {
        repositionChance--;
        // This override comes after the decrement, so with the purchase every call lands on 2 and
        // repositions.
        if (data_utility.instance.isRepositionAllTime)
        {
            repositionChance = 2;
        }

        switch(repositionChance)
        {
            

            // Out of free repositions: the game is slowed to 0.2 and the reposition dialogue is
            // shown until the player watches a video, buys, or declines.
            case 0:
                if (repositionDialogue)
                {
                    repositionDialogue.SetActive(true);
                }
                gamePlayDialogue.SetActive(false);
                current_Status = GameStatus.Halt;
                Time.timeScale = 0.2f;
                break;

            case 1:
                current_car.GetComponent<BikeControl>().resetCarPosition();
                Time.timeScale = 1;
                break;

            case 2:
                current_car.GetComponent<BikeControl>().resetCarPosition();
                Time.timeScale = 1;
                break;

            // Any count outside 0 to 2, such as a negative count, ends in the failed flow.
            default:
                Respawn_dialogue(false);
                break;

        }
    }

    /// <summary>
    /// fade_out uses this to decide which dialogue to close. repositionDialogue must be assigned
    /// here, because this method does not check it for null.
    /// </summary>
    public bool isReposition_dialogue()
    {
        
        if(repositionDialogue.activeInHierarchy)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Declining the reposition restores speed and sets Game_Failed, so Update shows the failed
    /// panel on the next frame.
    /// </summary>
    public void hide_RepositionDialogue()
    {
        Time.timeScale = 1;

        if (repositionDialogue)
        {
            repositionDialogue.SetActive(false);
        }
        current_Status = GameStatus.Game_Failed;

        StopAllCoroutines();
    }
    /// <summary>
    /// 0.5 is added per yield until time reaches 25, so the respawn gate reopens after 50 yields.
    /// </summary>
    IEnumerator isRespawnDelay()
    {
        float time = 0;
        while (time < 25)
        {
            time = time + 0.5f;
            yield return new WaitForSeconds(0);
        }

        isRespawn = true;
    }


    public void switch_control()
    {
        vehicle_control_number++;
        switch(vehicle_control_number)
        {
            case 1:
                current_car.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = false;
                current_car.GetComponent<RCCCarControllerV2>().steeringWheelControl = false;

                control_switch_Button.sprite = control_switch_sprites[0];
                button_bg_image.SetActive(true);

                break;

            case 2:
                current_car.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = true;
                current_car.GetComponent<RCCCarControllerV2>().steeringWheelControl = false;
                control_switch_Button.sprite = control_switch_sprites[1];
                button_bg_image.SetActive(false);

                break;

            case 3:
                current_car.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = false;
                current_car.GetComponent<RCCCarControllerV2>().steeringWheelControl = true;
                // Resets to 0 so the next increment selects mode 1 again.
                vehicle_control_number = 0;
                control_switch_Button.sprite = control_switch_sprites[2];
                button_bg_image.SetActive(false);


                break;

        }

    }

    public void switch_Camera()
    {
        current_car.GetComponent<RCCCarCameraConfig>().switch_current_camera();
    }


    /// <summary>
    /// true enters the revive state with the respawn panel; false sets Game_Failed for Update to
    /// handle. StopAllCoroutines also cancels a running isRespawnDelay, so isRespawn stays false
    /// until a revive path starts it again.
    /// </summary>
    public void Respawn_dialogue(bool status)
    {
        StopAllCoroutines();
        if (status)
        {
            current_Status = GameStatus.Game_Revive;
            gamePlayDialogue.SetActive(false);
        }
        else
        {
            current_Status = GameStatus.Game_Failed;
            StopAllCoroutines();
            // Clears the loading label; loading_text must be assigned because set_loading_text
            // reads it without a null check.
            set_loading_text(loading_text, "");

        }

        respawnDialogue.SetActive(status);

    }

    public void watch_videoTo_Revice()
    {
     
		if (YunBuAdManager.Instance.HasVideo("failed"))
        {
            // The revive is granted in the ad manager's callback. Without a video, the loading
            // text animation runs on the revive label.
            YunBuAdManager.Instance.ShowVideo("failed", true, (onFinish) => { grant_revive_reward(); });
        }
        else
        {
            loading_ = loading_text;
            StartCoroutine("loadingVideo_text");
        }

    }
	
	public void watch_videoTo_Reposition()
    {
        
        if (YunBuAdManager.Instance.HasVideo("end"))
        {
            YunBuAdManager.Instance.ShowVideo("end", true, (onFinish) => { granted_reposition(); });
        }
        else
        {
            loading_ = loading_text_repo;
            StartCoroutine("loadingVideo_text");
        }
    
        

    }

    /// <summary>
    /// isRespawnCheckPoint decides whether the in-play reward revives at the checkpoint or
    /// repositions the car.
    /// </summary>
    public void grant_Reward_InGamePlay()
    {
        if(isRespawnCheckPoint)
        {
            grant_revive_reward();
        }
        else
        {
            granted_reposition();
        }
    }

    /// <summary>
    /// Revives at the checkpoint without spending reset_chance, restarts the respawn cooldown and
    /// restores the timer.
    /// </summary>
    public void grant_revive_reward()
    {
        current_Status = GameStatus.Game_Play;
        StartCoroutine("isRespawnDelay");
        current_car.GetComponent<BikeControl>().resetCar_at_CheckPoint();
        respawnDialogue.SetActive(false);
        gamePlayDialogue.SetActive(true);
        reset_time();
    }

    



    /// <summary>
    /// Also used after a reposition video. The added chance means the next Reposition_Vehicle call
    /// drops back to 0 and asks for another video.
    /// </summary>
    public void granted_reposition()
    {
        current_Status = GameStatus.Game_Play;
        Time.timeScale = 1;

        repositionChance++;
        current_car.GetComponent<BikeControl>().resetCarPosition();
        repositionDialogue.SetActive(false);
        gamePlayDialogue.SetActive(true);
        if (loading_)
        {
            loading_.text = "";
        }
        reset_time();
    }

    public void Revive_chance()
    {
        current_Status = GameStatus.Game_Play;
        // A free revive uses up the chance, so the next death offers only the video, unless the
        // all-time purchase is active.
        reset_chance = 0;

        StartCoroutine("isRespawnDelay");
        current_car.GetComponent<BikeControl>().resetCar_at_CheckPoint();
        respawnDialogue.SetActive(false);
        gamePlayDialogue.SetActive(true);
        reset_time();
    }

    void boost_counter()
    {

        

    }

    void boost_fill_amount()
    {

    }

    /// <summary>
    /// Counts one step per frame. The dots cycle every three steps, "Video Not Found!" appears at
    /// step 37, the label clears at step 50, and the loop ends after step 51.
    /// </summary>
    IEnumerator loadingVideo_text()
    {
        float time = 0;
        while (time <= 50)
        {
            time++;
            if (time == 1)
            {
                set_loading_text(loading_, "Loading");
            }
            else if (time == 4)
            {
                set_loading_text(loading_, "Loading.");
            }
            else if (time == 7)
            {
                set_loading_text(loading_, "Loading..");
            }
            else if (time == 10)
            {
                set_loading_text(loading_, "Loading...");
            }
            else if (time == 13)
            {
                set_loading_text(loading_, "Loading");
            }
            else if (time == 16)
            {
                set_loading_text(loading_, "Loading.");
            }
            else if (time == 19)
            {
                set_loading_text(loading_, "Loading..");
            }
            else if (time == 22)
            {
                set_loading_text(loading_, "Loading...");
            }
            else if (time == 25)
            {
                set_loading_text(loading_, "Loading");
            }
            else if (time == 28)
            {
                set_loading_text(loading_, "Loading.");
            }
            else if (time == 31)
            {
                set_loading_text(loading_, "Loading..");
            }
            else if (time == 34)
            {
                set_loading_text(loading_, "Loading...");
            }
            else if (time == 37)
            {
                set_loading_text(loading_, "Video Not Found!");
            }
            else if (time == 50)
            {
                set_loading_text(loading_, "");
            }


            yield return new WaitForSeconds(0);
        }



        StopAllCoroutines();
    }

    /// <summary>
    /// Writes only when the label is active in the hierarchy, so a hidden label keeps its previous
    /// text.
    /// </summary>
    void set_loading_text(Text tex, string st)
    {
        if(tex.gameObject.activeInHierarchy)
        {
            tex.text = st;
        }
    }

    #region store purchasing

    public void Purchase_RespawnAllTime()
    {
        // The success handler is passed as the callback; nothing on this path changes game state
        // until it is called.
        Billing.Purchase("respawn_all_time", PurchasedSuccess_RespawnAllTime);
    }

    public void PurchasedSuccess_RespawnAllTime()
    {
        data_utility.instance.isRespawnAllTime = true;
        // Revive_chance sets reset_chance to 0, but with the flag now set respawn_vehicle forces
        // it back to 1 on the next death.
        Revive_chance();
    }

    public void Purchase_RepositionAllTime()
    {
        Billing.Purchase("reposition_all_time", PurchasedSuccess_RepositionnAllTime);
    }

    /// <summary>
    /// Turns on the all-time reposition, moves the car back, closes the reposition dialogue and
    /// goes back to play.
    /// </summary>
    public void PurchasedSuccess_RepositionnAllTime()
    {

        // Case 0 of Reposition_Vehicle left the game at 0.2 speed, so normal speed is restored
        // first.
        Time.timeScale = 1;
        current_Status = GameStatus.Game_Play;
        data_utility.instance.isRepositionAllTime = true;
        current_car.GetComponent<BikeControl>().resetCarPosition();

        if (repositionDialogue)
        {
            repositionDialogue.SetActive(false);
        }
        if (gamePlayDialogue)
        {
            gamePlayDialogue.SetActive(true);
        }
    }
    #endregion
}
