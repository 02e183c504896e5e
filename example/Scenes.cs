// The scenes Unity would load from its scene files, built from code for the example host. Each
// object made for a script's field is named after that field (array items add their index), beside
// the names the scripts look up. Clips and sprites are blank placeholders.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scenes
{
    public static void Register()
    {
        Engine.scenes["Menu"] = Menu;
        Engine.scenes["Store"] = Store;
        // Level1 to Level9 share one builder, and the scene table ignores case, so level3 loads it
        // too.
        for (int i = 1; i <= 9; i++)
        {
            Engine.scenes["Level" + i] = Level;
        }
    }

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        // The parent is set before SetActive; while a scene is being built, SetActive only records
        // the flag, and Load wakes the active roots afterwards.
        g.transform.parent = parent;
        g.SetActive(active);
        return g;
    }

    static T[] Items<T>(int count, Func<int, T> make)
    {
        return Enumerable.Range(0, count).Select(make).ToArray();
    }

    // Gives each empty inspector field of the script an object named after the field, under parent:
    // a GameObject, an object holding the component, or a blank clip or sprite.
    static T Fill<T>(T script, Transform parent) where T : MonoBehaviour
    {
        // Only fields declared by T itself are filled, so inherited ones stay empty, and fields
        // set before the call keep their values. Value-type, string and array fields are left
        // alone. Each component field gets its own new object named after the field, holding only
        // that component beside its Transform.
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            Type type = f.FieldType;
            if (f.GetValue(script) != null || f.IsDefined(typeof(HideInInspector)))
                continue;
            if (type == typeof(GameObject))
                f.SetValue(script, Make(f.Name, parent));
            else if (type.IsSubclassOf(typeof(Component)))
                f.SetValue(script, Make(f.Name, parent).AddComponent(type));
            else if (type == typeof(AudioClip) || type == typeof(Sprite))
                f.SetValue(script, Blank(type, f.Name));
        }
        return script;
    }

    static Object Blank(Type type, string name)
    {
        // This needs a public parameterless constructor, which AudioClip and Sprite have.
        Object blank = (Object)Activator.CreateInstance(type);
        blank.name = name;
        return blank;
    }

    static void Hide(params GameObject[] objects)
    {
        foreach (GameObject g in objects)
        {
            g.SetActive(false);
        }
    }

    // Made first in each scene, so its Start runs before the scripts that use PlaySound.instance.
    static void Sound(Camera camera = null)
    {
        GameObject g = Make("PlaySound");
        g.AddComponent<AudioSource>();
        PlaySound sound = g.AddComponent<PlaySound>();
        sound.audio_listner_camera = camera;
        // These arrays are set before Fill, which then leaves them alone; each holds one source
        // under PlaySound.
        sound.awakeAudioSources = Items(1, i => Make("awakeAudioSources" + i, g.transform).AddComponent<AudioSource>());
        sound.awakeSoundSources = Items(1, i => Make("awakeSoundSources" + i, g.transform).AddComponent<AudioSource>());
        Fill(sound, g.transform);
    }

    static void Clip(GameObject g, string clip, float length)
    {
        // The indexer creates the clip's state on first use, so this gives the named clip a length
        // in seconds, for example 0.8 for menu.
        g.AddComponent<Animation>()[clip].length = length;
    }

    static void Menu()
    {
        Sound();
        GameObject canvas = Make("Canvas");
        // Fill makes an object under the canvas for each empty field, so menu.menu and the dialogs
        // below exist before their clips are added.
        Menu_Manager menu = Fill(canvas.AddComponent<Menu_Manager>(), canvas.transform);
        Level_Screen levels = canvas.AddComponent<Level_Screen>();
        canvas.AddComponent<AudioSetting>();
        Clip(menu.menu, "menu", 0.8f);
        Clip(menu.quitDialogue, "quit_panel", 0.5f);
        Clip(menu.levelsDialogue, "levels", 0.6f);
        menu.car.AddComponent<RCCCarControllerV2>();
        // It is moved under settingBar so that it is hidden with it, and Find misses it while the
        // settings are closed.
        menu.quality_dropdown.transform.parent = menu.settingBar.transform;
        // Nine buttons named Level1 to Level9 go under the levels dialog, each with a locked_level
        // child numbered 0 to 8; both arrays are set before Fill, which keeps them.
        levels._levels = Items(9, i => Make("Level" + (i + 1), menu.levelsDialogue.transform));
        levels.locked_level = Items(9, i => Make("locked_level" + i, levels._levels[i].transform));
        Fill(levels, menu.levelsDialogue.transform);
        // These are hidden during loading, so their scripts get no Awake until something activates
        // them.
        Hide(menu.quitDialogue, menu.settingBar, menu.loading_panel, levels.loadingPanel, levels.more_levels_text);
    }

    static void Store()
    {
        Sound();
        GameObject canvas = Make("Canvas");
        Store_Manager store = canvas.AddComponent<Store_Manager>();
        // Prices are set before Fill so that it keeps them; they rise from 5000 to 50000.
        store.yellowCar_price = 5000;
        store.greenCar_price = 10000;
        store.blueCar_price = 15000;
        store.hammerGrey_price = 20000;
        store.hammerGreen_price = 25000;
        store.goldenCar_price = 30000;
        store.whiteCar_price = 35000;
        store.RedCarNew_price = 40000;
        store.BlueCarNew_price = 50000;
        store.all_vehicles = Items(10, i => Make("all_vehicles" + i));
        for (int i = 0; i < 10; i++)
        {
            // The vehicles stand 10 apart along x, from 0 to 90, so stepping from one to the next
            // shifts x by 10.
            store.all_vehicles[i].transform.position = new Vector3(10 * i, 0, 0);
        }
        store.current_vehicle = store.all_vehicles[0];
        // vehicle_price sits inside a price_box under the canvas; it is set before Fill, so Fill
        // keeps it.
        store.vehicle_price = Make("vehicle_price", Make("price_box", canvas.transform).transform).AddComponent<Text>();
        store.sc2D = Make("sc2D").AddComponent<SmoothCamera2D>();
        store.sc2D.gameObject.AddComponent<Camera>();
        Fill(store, canvas.transform);
        // It is moved into the rewarded dialog so that hiding the dialog hides the text too.
        store.loading_text_1.transform.parent = store.rewarded_dialogue.transform;
        Hide(store.previous, store.rewarded_dialogue, store.notEnough_cashPanel, store.loading_panel);
    }

    static void Level()
    {
        // The camera object carries no script, so PlaySound's Start still runs before the other
        // scripts', because frames walk objects in creation order.
        GameObject main_camera = Make("MainCamera");
        main_camera.tag = "MainCamera";
        main_camera.AddComponent<AudioSource>().Play();
        Sound(main_camera.AddComponent<Camera>());
        GameObject canvas = Make("Canvas");
        Game_Manager game = canvas.AddComponent<Game_Manager>();
        GameObject particle = Make("hit_particle");
        // Ten inactive cars, all tagged Player and sharing one hit_particle object; until one is
        // activated, no Player is found.
        game.all_vehicles = Items(10, i => Car(i, particle));
        game.control_switch_sprites = Items(3, i => (Sprite)Blank(typeof(Sprite), "control_switch_sprites" + i));
        Fill(game, canvas.transform);
        // The buttons and texts become children of their dialog, with a fade_out image added, so
        // hiding a dialog hides them all.
        Offer(game.respawnDialogue, game.respawn_Button, game.watchVideo_Button.gameObject, game.watch_video_text.gameObject, game.loading_text.gameObject);
        Offer(game.repositionDialogue, game.loading_text_repo.gameObject);
        game.RepositionBtn.gameObject.AddComponent<animate_btn>();
        Hide(game.pauseDialogue, game.completeDialogue, game.failedDialogue, game.respawnDialogue, game.repositionDialogue, game.loading_panel);

        // StartCheckPoint stands at the cars' start height, (0, 1, 0); the finish line is 500
        // along z.
        Make("StartCheckPoint").transform.position = new Vector3(0, 1, 0);
        Make("Timer").AddComponent<Timer>();
        Make("timer_text", canvas.transform).AddComponent<Text>();
        Make("Finish").AddComponent<finish_line>().transform.position = new Vector3(0, 0, 500);

        reset_rigid_positions props = Make("reset_rigid_positions").AddComponent<reset_rigid_positions>();
        rigid_fall prop = Make("fall_objs0", props.transform).AddComponent<rigid_fall>();
        prop.y = 2;
        prop.z = 50;
        prop.gameObject.AddComponent<Rigidbody>();
        props.fall_objs = new[] { prop.gameObject };
        // This runs during loading, before the prop's Awake.
        prop.reset_transform();

        environment_activator activator = Make("environment_activator").AddComponent<environment_activator>();
        Fill(activator, activator.transform);
        Hide(activator.upcoming_objects);
    }

    // The revive or reposition dialog: its parts and the fade_out fill that closes it.
    static void Offer(GameObject dialog, params GameObject[] parts)
    {
        foreach (GameObject part in parts)
        {
            part.transform.parent = dialog.transform;
        }
        GameObject fill = Make("fade_out", dialog.transform);
        fill.AddComponent<Image>();
        fill.AddComponent<fade_out>();
    }

    static GameObject Car(int i, GameObject particle)
    {
        // The car is made inactive at (0, 1, 0), the checkpoint's spot; its boost_particles child
        // below also starts inactive.
        GameObject car = Make("all_vehicles" + i, null, false);
        car.transform.position = new Vector3(0, 1, 0);
        car.tag = "Player";
        car.AddComponent<BikeControl>();
        car.AddComponent<RCCCarControllerV2>();
        car.AddComponent<RCCCarCameraConfig>();
        CarRayControl ray = car.AddComponent<CarRayControl>();
        ray.car = car;
        ray.Playeranimator = car.AddComponent<Animator>();
        ray.hitParticlePrefab = particle;
        car.AddComponent<boost_effect>().boost_particles = Make("boost_particles", car.transform, false);
        return car;
    }
}
