// The start's host: it plays the engine's part for a player's session. Each command is done within a frame's
// end, so that a scene load it asks for happens before the next command.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Only the output is kept here; the game's state lives in the static Engine, PlayerPrefs,
/// PhotonNetwork and Store.
/// </summary>
public class Session
{
    readonly Action<string> output;

    public Session(Action<string> output)
    {
        this.output = output;
        // Reset comes first because it empties Engine's object list and PlayerPrefs. The
        // persistent objects made after it are then the only objects before the first load.
        Engine.Reset();
        Engine.Output = output;
        PhotonNetwork.Disconnect();
        Store.Pays = false;
        Scenes.Register();
        Scenes.Persistent();
    }

    /// <summary>
    /// Invariant culture, so 0.5 parses the same on every locale; other text throws
    /// FormatException.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    public void Do(string line)
    {
        // Runs of spaces count as one, and a command missing an argument throws
        // IndexOutOfRangeException out of Do.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "load": Application.LoadLevel(w[1]); break;
            case "pref": PlayerPrefs.SetInt(w[1], int.Parse(w[2])); break;
            case "touch": Touch(w[1], w.Length > 2 ? w[2] : null); break;
            case "send": Find(w[1])?.SendMessage(w[2], w.Length > 3 ? w[3] : null); break;
            case "move": if (Find(w[1]) is GameObject g) g.transform.localPosition = new Vector3(Number(w[2]), Number(w[3]), 0); break;
            // Frames last 0.02 seconds: wait 1 runs 50 frames, and wait 0.01 rounds to none.
            case "wait": Engine.Run(Number(w[1])); break;
            case "opponent" when w[1] == "waits": PhotonNetwork.OpponentWaits(); break;
            case "opponent" when w[1] == "joins": PhotonNetwork.OpponentJoins(); break;
            case "opponent" when w[1] == "leaves": PhotonNetwork.OpponentLeaves(); break;
            case "show": Show(); break;
            default: output("unknown command: " + line); break;
        }
        // Ends the command as a frame would end, so a load asked for by load, send or touch is
        // built before the next line.
        Engine.Flush();
    }

    GameObject Find(string name)
    {
        var g = GameObject.Find(name);
        if (g == null) output("no active object " + name);
        return g;
    }

    void Touch(string trigger, string by)
    {
        var t = Find(trigger);
        // With no second name, the first active object tagged Player, in creation order, touches
        // the trigger.
        var other = by == null ? Engine.Objects.FirstOrDefault(g => g.tag == "Player" && g.activeInHierarchy) : Find(by);
        if (other == null && by == null) output("no active object tagged Player");
        if (t == null || other == null) return;
        var collider = t.GetComponent<Collider>();
        if (collider != null && !collider.enabled) return;
        // A toucher without a collider gets a BoxCollider, which stays on it.
        t.SendMessage("OnTriggerEnter", other.GetComponent<Collider>() ?? other.AddComponent<BoxCollider>(), SendMessageOptions.DontRequireReceiver);
    }

    void Show()
    {
        foreach (var key in PlayerPrefs.Keys) output("pref " + key + " = " + PlayerPrefs.GetInt(key));
        // Texts are listed from inactive objects too.
        foreach (var g in Engine.Objects.Where(g => g.GetComponent<Text>() != null)) output("text " + g.name + " = " + g.GetComponent<Text>().text);
        foreach (var g in Engine.Objects.Where(g => g.activeInHierarchy)) output("active " + g.name);
    }
}
