/*
 * Keeps the player's progress in one object that lives across scene loads and reaches disk through
 * reflection. Awake publishes the object through the static instance and then loads any saved file
 * over the field defaults. save_data writes every public field declared on this class, so a new
 * public field is saved and loaded with no further code. Unlock_Nextlevel changes progress and
 * then saves at once.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The player's saved data for every scene: cash, owned cars (1 = owned), unlocked levels
/// (1 = unlocked), settings and purchases. save_data writes each field as a "name=value" line to
/// one file under persistentDataPath; load_file reads them back.
/// </summary>
public class data_utility : MonoBehaviour
{
    public static data_utility instance;

    public int sound = 1;
    public int music = 1;
    public int total_cash;
    public int current_vehicle;
    public int quality_value = 2;

    public int redCar = 1;
    public int yellowCar, greenCar, blueCar, hammerGrey, hammerGreen, goldenCar, whiteCar, RedCarNew, BlueCarNew;

    public int level1 = 1;
    public int level2, level3, level4, level5, level6, level7, level8, level9;

    public bool isPurchasedAllCars, isPurchasedAllLevels, isRespawnAllTime, isRepositionAllTime, Remove_ads;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        load_file();
    }

    string file_path()
    {
        return Path.Combine(Application.persistentDataPath, "data_utility.txt");
    }

    FieldInfo[] saved_fields()
    {
        // DeclaredOnly keeps the public fields inherited from MonoBehaviour out of the file, and
        // Instance leaves out the static instance.
        return GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
    }

    public void save_data()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        using (StreamWriter file = new StreamWriter(file_path()))
        {
            foreach (FieldInfo field in saved_fields())
            {
                file.WriteLine(field.Name + "=" + field.GetValue(this));
            }
        }
    }

    public void load_file()
    {
        if (!File.Exists(file_path()))
        {
            // On a first run there is no file, so the initializers stand: redCar and level1 owned
            // or unlocked, sound and music on, and quality_value 2.
            return;
        }
        foreach (string line in File.ReadAllLines(file_path()))
        {
            string[] pair = line.Split('=');
            // Lookup is by name, so line order does not matter and names that match no field are
            // skipped. A bool is written as True or False, which ChangeType parses back.
            FieldInfo field = GetType().GetField(pair[0]);
            if (field != null)
            {
                field.SetValue(this, Convert.ChangeType(pair[1], field.FieldType));
            }
        }
    }

    /// <summary>
    /// Called with the finished scene's name: "LevelN" unlocks level N+1, names it as
    /// Game_Manager.next_level for the level list, and saves. Level9 has no next.
    /// </summary>
    public void Unlock_Nextlevel(string current_level)
    {
        switch (current_level)
        {
            case "Level1":
                level2 = 1;
                Game_Manager.next_level = "Level2";
                break;
            case "Level2":
                level3 = 1;
                Game_Manager.next_level = "Level3";
                break;
            case "Level3":
                level4 = 1;
                Game_Manager.next_level = "Level4";
                break;
            case "Level4":
                level5 = 1;
                Game_Manager.next_level = "Level5";
                break;
            case "Level5":
                level6 = 1;
                Game_Manager.next_level = "Level6";
                break;
            case "Level6":
                level7 = 1;
                Game_Manager.next_level = "Level7";
                break;
            case "Level7":
                level8 = 1;
                Game_Manager.next_level = "Level8";
                break;
            case "Level8":
                level9 = 1;
                Game_Manager.next_level = "Level9";
                break;
        }
        // The save runs for any name, including Level9, which unlocks nothing.
        save_data();
    }
}
