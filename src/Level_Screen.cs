/*
 * Runs the level selection screen. On Start it unlocks every level if the all-levels purchase is
 * recorded. It then uses short delays to hide the lock overlays of unlocked levels and, when the
 * player returns through the loading ad, to bring the next level into view. Load_level checks a
 * tapped level against data_utility's per-level flags. For an allowed level it shows the loading
 * panel, stores the choice in Store_Manager.selected_level and loads the "Store" scene four
 * seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level_Screen : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until this object's Start has run.
    /// </summary>
    public static Level_Screen instance;

    public GameObject[] _levels;
    /// <summary>
    /// Entry i is the lock overlay for level i+1. get_unlocked_levels reads entries 0 to 8, so the
    /// array needs at least nine elements or it throws.
    /// </summary>
    public GameObject[] locked_level;
    public GameObject loadingPanel;
    public GameObject more_levels_text;
    public GameObject Unlock_Alllevel_Obj;
    public Scrollbar level_scrollbar;

    void Start()
    {
        instance = this;

        // On this path get_unlocked_levels runs twice: once at once through
        // PurchasedSucceed_AllLevels, and again from the delayed call below.
        if (data_utility.instance.isPurchasedAllLevels)
        {
            PurchasedSucceed_AllLevels();

            if (Unlock_Alllevel_Obj)
            {
                Unlock_Alllevel_Obj.SetActive(false);
            }
        }

        // Invoke finds methods by name string, so renaming get_unlocked_levels or level_selected
        // silently stops these calls. The 0.1 s and 0.11 s delays keep the lock overlays updated
        // before level_selected runs.
        Invoke("get_unlocked_levels", 0.1f);

        Invoke("level_selected", 0.11f);
    }

    /// <summary>
    /// A flag of 1 means unlocked. Any other value leaves that overlay as it is. Overlays are only
    /// ever hidden here, never shown again.
    /// </summary>
    void get_unlocked_levels()
    {
        if (data_utility.instance.level1 == 1)
        {
            locked_level[0].SetActive(false);
        }

        if (data_utility.instance.level2 == 1)
        {
            locked_level[1].SetActive(false);
        }

        if (data_utility.instance.level3 == 1)
        {
            locked_level[2].SetActive(false);
        }

        if (data_utility.instance.level4 == 1)
        {
            locked_level[3].SetActive(false);
        }

        if (data_utility.instance.level5 == 1)
        {
            locked_level[4].SetActive(false);
        }

        if (data_utility.instance.level6 == 1)
        {
            locked_level[5].SetActive(false);
        }

        if (data_utility.instance.level7 == 1)
        {
            locked_level[6].SetActive(false);
        }

        if (data_utility.instance.level8 == 1)
        {
            locked_level[7].SetActive(false);
        }
        if (data_utility.instance.level9 == 1)
        {
            locked_level[8].SetActive(false);
        }

    }

    // This function active previous selected track level
    void level_selected()
    {
        // Runs only when returning through the loading ad, and brings the level that the finished
        // race unlocked (next_level) into view.
        if (Game_Manager.isLoadingADShow)
        {
            // The scrollbar moves only when isLevelSlide matches. Other levels keep the current
            // scroll position.
            if (level_scrollbar)
                if (isLevelSlide())
                {
                    level_scrollbar.value = 0.51f;
                }
            // GameObject.Find only returns active objects, so a missing or inactive object named
            // by next_level (or none, "") is skipped.
            GameObject next = GameObject.Find(Game_Manager.next_level);
            if (next)
                next.SetActive(true);
        }

    }

    /// <summary>
    /// The comparison is exact and case sensitive. "Level6" returns true, while "level6" or
    /// "Level9" returns false.
    /// </summary>
    bool isLevelSlide()
    {
        if (Game_Manager.next_level == "Level5" || Game_Manager.next_level == "Level6" || Game_Manager.next_level == "Level7" || Game_Manager.next_level == "Level8")
        {
            return true;
        }
        return false;
    }

    void HideBanner()
    {
        LorroFenAdManager.Instance.HideBanner();
    }

    void hide_text()
    {
        if (more_levels_text)
        {
            more_levels_text.SetActive(false);
        }
    }




    /// <summary>
    /// The tests run top to bottom and the first match decides. For example, "Level3" with level3
    /// == 0 returns at the third test. With level3 == 1 no test matches and the level loads. Names
    /// not listed, such as "Level13", also fall through and load. HideBanner is scheduled even for
    /// refused taps.
    /// </summary>
    public void Load_level(string level_name)
    {
        Invoke("HideBanner", 0.1f);
        if (level_name == "Level1" && data_utility.instance.level1 != 1)
        {
            return;
        }
        else if (level_name == "Level2" && data_utility.instance.level2 != 1)
        {
            return;
        }
        else if (level_name == "Level3" && data_utility.instance.level3 != 1)
        {
            return;
        }
        else if (level_name == "Level4" && data_utility.instance.level4 != 1)
        {
            return;
        }
        else if (level_name == "Level5" && data_utility.instance.level5 != 1)
        {
            return;
        }
        else if (level_name == "Level6" && data_utility.instance.level6 != 1)
        {
            return;
        }
        else if (level_name == "Level7" && data_utility.instance.level7 != 1)
        {
            return;
        }
        else if (level_name == "Level8" && data_utility.instance.level8 != 1)
        {
            return;
        }
        else if (level_name == "Level9" && data_utility.instance.level9 != 1)
        {
            return;
        }
        else if (level_name == "Level9")
        {
            if (more_levels_text)
            {
                more_levels_text.SetActive(true);
            }
            Invoke("hide_text", 1f);
            return;
        }
        else if (level_name == "Level10")
        {
            return;
        }
        else if (level_name == "Level11")
        {
            return;
        }
        else if (level_name == "Level12")
        {
            return;
        }

        if (loadingPanel)
            loadingPanel.SetActive(true);

        // The field is static, so its value is kept across the scene load.
        Store_Manager.selected_level = level_name;

        Invoke("start_level", 4);

        // Clearing the flag makes level_selected skip its ad branch on later Starts until the flag
        // is set again.
        if (Game_Manager.isLoadingADShow)
        {
            Game_Manager.isLoadingADShow = false;
        }

        PlaySound.instance.PlayButtonSound();

    }
    void start_level()
    {
        Application.LoadLevel("Store");

    }
    /// <summary>
    /// Writes the flags for levels 1 to 8, saves and reloads the data file, then reruns
    /// get_unlocked_levels so the overlays update at once.
    /// </summary>
    public void PurchasedSucceed_AllLevels()
    {
        data_utility.instance.level1 = 1;
        data_utility.instance.level2 = 1;
        data_utility.instance.level3 = 1;
        data_utility.instance.level4 = 1;
        data_utility.instance.level5 = 1;
        data_utility.instance.level6 = 1;
        data_utility.instance.level7 = 1;
        data_utility.instance.level8 = 1;
        data_utility.instance.save_data();
        data_utility.instance.load_file();
        get_unlocked_levels();

        if (Unlock_Alllevel_Obj)
            Unlock_Alllevel_Obj.SetActive(false);
    }
}
