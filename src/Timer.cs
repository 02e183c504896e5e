/*
 * Counts a level's time limit down in minutes and seconds while Game_Manager.isCount_Down is true,
 * and shows it in the object named "timer_text". When the time runs out it stops the countdown and
 * sets Game_Failed, which Game_Manager handles in its next Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {

    public static Timer timer_instance;

    [HideInInspector]
    public Text timer_text;
    public float minutes = 5;
    public float seconds = 0;
    /// <summary>
    /// Runs from 100 down to 0 in deltaTime × 100 steps, so one second of scaled time passes per
    /// decrement.
    /// </summary>
    float miliseconds = 0;
    AudioSource main_camera;

	void Start ()
    {
        timer_instance = this;
        Game_Manager.instance.isTimeBased = true;
        timer_text = GameObject.Find("timer_text").GetComponent<Text>();
        main_camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>();
	}
	
	void Update ()
    {

        if(Game_Manager.instance.isCount_Down)
        {
   

            if (miliseconds <= 0)
            {
                // When seconds are used up, a minute is taken and seconds become 59, so 1:00
                // changes to 0:59.
                if (seconds <= 0)
                {
                    if (minutes <= 0)
                    {
                        Game_Manager.instance.isCount_Down = false;
                        Game_Manager.instance.current_Status = Game_Manager.GameStatus.Game_Failed;
                        if (main_camera)
                        {
                            main_camera.pitch = 1;
                        }
                        return;
                    }
                    else
                    {
                        //reduce one minute
                        minutes--;
                        seconds = 59;
                    }

                }
                else if (seconds >= 0)
                {
                    //reduce one second
                    seconds--;

                    // At 0:40 the main camera's audio pitch is raised to 1.5; it goes back to 1 on
                    // timeout.
                    if (minutes == 0 && seconds == 40)
                    {
                        if (main_camera)
                        {
                            main_camera.pitch = 1.5f;
                        }
                    }

                }
                miliseconds = 100;

            }
            miliseconds -= Time.deltaTime * 100;

            if (timer_text)
            {
                // For example, 2 minutes and 5 seconds shows as "2:05".
                timer_text.text = string.Format("{0}:{1:00}", minutes, seconds);
            }
            else
            {
                Game_Manager.instance.isCount_Down = false;
                Debug.Log("timer_text not Found!");
            }
        }
	}
}
