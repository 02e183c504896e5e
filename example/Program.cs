// The example host: it plays Unity's part for the game's scripts. It builds the scenes from code
// (Scenes.cs), runs the engine stand-in's frames and turns one command a line on standard input
// into what a player does: click Type.method [arg], key escape, wait S, touch name,
// set name value, show.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Seconds of game time per frame; wait converts through it, so wait 1 runs 1 / 0.02 = 50
    /// frames.
    /// </summary>
    public const float frame_time = 0.02f;

    static void Main()
    {
        Boot();
        string line;
        // One command per line until standard input ends, when ReadLine gives null and the program
        // exits.
        while ((line = Console.ReadLine()) != null)
        {
            Do(line);
        }
    }

    // The persistent data_utility first, then the Menu scene, loaded and started.
    public static void Boot()
    {
        // Registering comes first because LoadScene only queues the name, and the queued load at
        // the end of a frame looks the builder up in Engine.scenes.
        Scenes.Register();
        // Made outside any scene load, so its Awake and OnEnable run at once; a later load
        // destroys every root object not passed to DontDestroyOnLoad.
        new GameObject("data_utility").AddComponent<data_utility>();
        SceneManager.LoadScene("Menu");
        // The first frame starts data_utility and ends with the Menu load; the second runs the new
        // scene's Start methods and its first Update.
        Engine.Frame(frame_time);
        Engine.Frame(frame_time);
    }

    public static void Do(string line)
    {
        // At most three parts, so the argument keeps its spaces: 'click T.m a b' gives arg 'a b'.
        string[] word = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string arg = word.Length > 2 ? word[2] : null;
        int frames = 1;
        // A line of one word, such as show, has no verb here and goes to default; so does 'show
        // x', which is then reported as unknown.
        switch (word.Length > 1 ? word[0] : "")
        {
            case "click":
                Click(word[1], arg);
                break;
            case "key":
                // Frame clears keys at its end, so GetKeyDown sees the key only during the one
                // frame that follows; the name matches case-insensitively, as in key escape.
                Engine.keys.Add(Enum.Parse<KeyCode>(word[1], true));
                break;
            case "wait":
                // wait 0.5 gives 0.5 / 0.02 = 25 frames; wait 0.001 rounds to 0 and is raised to
                // 1.
                frames = Math.Max(1, (int)Math.Round(float.Parse(word[1], CultureInfo.InvariantCulture) / frame_time));
                break;
            case "touch":
                Touch(word[1]);
                break;
            case "set":
                Set(word[1], float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            default:
                if (line.Trim() == "show")
                {
                    Show();
                }
                else if (line.Trim() != "")
                {
                    Console.WriteLine("unknown command: " + line);
                }
                break;
        }
        // Every line, even an unknown one or show, advances at least one frame.
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(frame_time);
        }
    }

    // A UI button: the public method of the scene's component of that type, or a static one.
    static void Click(string target, string arg)
    {
        // The text before the first dot names the type and the text after the last dot names the
        // method; a plain type name finds only types outside any namespace, and GetMethod finds
        // only public methods.
        string[] part = target.Split('.');
        Type type = typeof(data_utility).Assembly.GetType(part[0]);
        MethodInfo method = type == null ? null : type.GetMethod(part.Last());
        // Engine.objects holds inactive objects too, so the first component of the type is taken
        // whether or not its object is active; the bool test skips objects that lack it.
        Component component = method == null || method.IsStatic ? null : Engine.objects.Select(o => o.GetComponent(type)).FirstOrDefault(c => c);
        if (method == null || (!method.IsStatic && !component))
        {
            Console.WriteLine("no button for " + target + " in this scene");
            return;
        }
        // Each parameter receives the same argument text, converted with the invariant culture, so
        // arg 3 gives an int 3 or a float 3.
        object[] args = method.GetParameters().Select(p => Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        try
        {
            object result = method.Invoke(component, args);
            if (method.ReturnType != typeof(void))
            {
                Console.WriteLine(target + " returned " + result);
            }
        }
        catch (TargetInvocationException e)
        {
            // An exception from the button is printed and the host goes on, as Engine.Call does
            // for script methods.
            Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
        }
    }

    // The active car tagged "Player" touches the object, as the physics engine would report it.
    static void Touch(string name)
    {
        // Both lookups skip inactive objects, so in a level only the car that has been activated
        // answers to the tag.
        GameObject car = GameObject.FindGameObjectWithTag("Player");
        GameObject other = GameObject.Find(name);
        if (!car || !other)
        {
            Console.WriteLine("nothing to touch: " + name);
            return;
        }
        // Each side receives the messages, the car first.
        Hit(car, other);
        Hit(other, car);
    }

    static void Hit(GameObject self, GameObject other)
    {
        // A missing Collider is added so that the Collision can name the object that was hit.
        Collider collider = other.GetComponent<Collider>() ?? other.AddComponent<Collider>();
        Collision collision = new Collision { collider = collider, contacts = new[] { new ContactPoint { point = other.transform.position } } };
        // Only scripts that declare the method react, and all three messages arrive together,
        // before the frame that follows the command.
        self.SendMessage("OnCollisionEnter", collision);
        self.SendMessage("OnCollisionStay", collision);
        self.SendMessage("OnTriggerEnter", collider);
    }

    static void Set(string name, float value)
    {
        GameObject g = GameObject.Find(name);
        // The checks run in this order, and a dropdown takes the value truncated, so 2.7 selects
        // 2; only the field is written, and scripts see it when they next read it.
        if (g && g.GetComponent<Slider>())
            g.GetComponent<Slider>().value = value;
        else if (g && g.GetComponent<Dropdown>())
            g.GetComponent<Dropdown>().value = (int)value;
        else if (g && g.GetComponent<Scrollbar>())
            g.GetComponent<Scrollbar>().value = value;
        else
            Console.WriteLine("no slider, dropdown or scrollbar named " + name);
    }

    static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevelName + " timeScale " + Time.timeScale + " volume " + AudioListener.volume);
        // Only root objects are listed here; each one prints its own subtree.
        foreach (GameObject g in Engine.objects.Where(o => !o.transform.parent).ToList())
        {
            Print(g, "");
        }
    }

    static void Print(GameObject g, string indent)
    {
        // An inactive object is left out together with everything under it.
        if (g.activeSelf)
        {
            Console.WriteLine(indent + g.name + string.Concat(g.GetComponents<Component>().Select(State)));
            foreach (Transform child in g.transform)
            {
                Print(child.gameObject, indent + "  ");
            }
        }
    }

    static string State(Component c)
    {
        switch (c)
        {
            case Text t: return " text=\"" + t.text + "\"";
            case Image i: return " fill=" + i.fillAmount + (i.sprite ? " sprite=" + i.sprite.name : "");
            case Button b: return " interactable=" + b.interactable;
            case Slider s: return " value=" + s.value;
            case Dropdown d: return " value=" + d.value;
            case Scrollbar s: return " value=" + s.value;
            case AudioSource a: return (a.isPlaying ? " playing" : " paused") + " pitch=" + a.pitch;
            case Rigidbody r: return " gravity=" + r.useGravity + " constraints=" + r.constraints;
            case RCCCarControllerV2 car: return " accelerometer=" + car.useAccelerometerForSteer + " wheel=" + car.steeringWheelControl + " at " + car.transform.position;
            case RCCCarCameraConfig view: return " camera=" + view.current_camera;
            // A Transform is shown only when its x scale differs from 1.
            case Transform t when t.localScale.x != 1: return " scale=" + t.localScale;
            default: return "";
        }
    }
}
