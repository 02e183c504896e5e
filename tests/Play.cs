using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a new run of the example host, with its own save folder; output is captured.
public abstract class Play : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory("carstunt").FullName;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Play()
    {
        Console.SetOut(output);
        NewRun();
    }

    // Every static field of the host, the game and the engine, as the program first had it.
    static readonly FieldInfo[] statics = new[] { typeof(Host), typeof(data_utility), typeof(GameObject) }
        .SelectMany(a => a.Assembly.GetTypes()).Where(t => !t.Name.Contains('<') && !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
    static readonly object[] first = statics.Select(f => f.GetValue(null)).ToArray();
    static readonly MethodInfo copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);

    // Statics as a new run has them: each field gets a fresh copy of its first value.
    protected void NewRun()
    {
        for (int i = 0; i < statics.Length; i++)
            statics[i].SetValue(null, first[i] == null || first[i] is string || first[i].GetType().IsValueType ? first[i] : copy.Invoke(first[i], null));
        Application.persistentDataPath = folder;
        Host.Boot();
    }

    int said;

    // Runs the commands; returns what was printed since the last call.
    protected string Do(params string[] lines)
    {
        foreach (string line in lines)
            Host.Do(line);
        string text = output.ToString().Substring(said);
        said += text.Length;
        return text;
    }

    protected static data_utility Data => data_utility.instance;
    protected static GameObject Any(string name) => Engine.objects.First(o => o.name == name);
    protected static bool Shown(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) => Any(name).GetComponent<T>();

    protected string Load(string scene, float seconds = 0.3f)
    {
        Application.LoadLevel(scene);
        return Do("wait " + seconds);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(folder, true);
    }
}
