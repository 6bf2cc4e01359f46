/*
 * Drives a Session with text commands and collects every printed line. It also gives tests static
 * lookups into PlayerPrefs and the scene's objects. Tests run one at a time because they share
 * static state such as PlayerPrefs and the object list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A player's session through the start, with what it printed and a look at the scene.</summary>
class Play
{
    public readonly List<string> Lines = new();
    readonly Session session;

    public Play(params string[] commands)
    {
        session = new Session(Lines.Add);
        Do(commands);
    }

    public Play Do(params string[] commands)
    {
        // Lines hold only the latest batch, so constructor output is gone after the next Do.
        Lines.Clear();
        foreach (var command in commands) session.Do(command);
        Xunit.Assert.DoesNotContain(Lines, l => l.StartsWith("error") || l.StartsWith("no active object"));
        return this;
    }

    public static int Pref(string key) => PlayerPrefs.GetInt(key);
    public static GameObject Object(string name) => Engine.Objects.FirstOrDefault(g => g.name == name);
    public static bool Active(string name) => Object(name)?.activeInHierarchy == true;
    public static string Text(string name) => Object(name).GetComponent<Text>().text;
    public static T Script<T>() where T : Component => Object(typeof(T).Name).GetComponent<T>();
}
