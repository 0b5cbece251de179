/*
 * Each launch sets LANG, wipes PlayerPrefs and writes the four keys a test asks for. It then
 * replaces the DataManager singleton so that the new instance reads those keys, sends console
 * output into a buffer and starts the scene. Run passes command lines to Program.Run in the order
 * given.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Launches the program at a scene with the given saved data and runs typed commands, as the host does.
/// </summary>
public abstract class HostTest : IDisposable
{
    protected StringWriter output = new StringWriter();
    TextWriter console = Console.Out;

    protected void Launch(int scene, int isFirst = 1, int best = 0, int mute = 0, int tutorial = 0, string lang = "en_US.UTF-8")
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("IsFirst", isFirst);
        PlayerPrefs.SetInt("BestScore", best);
        PlayerPrefs.SetInt("IsMute", mute);
        PlayerPrefs.SetInt("IsTutorialComple", tutorial);
        DataManager.getInstance = new DataManager();
        Console.SetOut(output);
        Program.Start(scene);
    }

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines)
        {
            Program.Run(line);
        }
    }

    protected static T Find<T>(string name) where T : Component
    {
        // Throws when no object has the name, whereas Active below returns false for a missing or
        // inactive object.
        return Engine.objects.First(g => g.name == name).GetComponent<T>();
    }

    protected static bool Active(string name)
    {
        return Engine.objects.Any(g => g.name == name && g.activeInHierarchy);
    }

    public void Dispose()
    {
        // Puts back the console saved at construction so that later tests do not write into this
        // buffer.
        Console.SetOut(console);
    }
}
