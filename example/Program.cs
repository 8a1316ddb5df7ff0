// The start: plays the engine's part for Desitnation_Marker.
// dotnet run --project example -- LEVEL MODE TRIGGER...
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// LEVEL and MODE are required; any further arguments name the triggers, and with none the loop
// below never runs and only the start state prints.
if (args.Length < 2)
{
    Console.Error.WriteLine("usage: dotnet run --project example -- LEVEL MODE TRIGGER...");
    return 1;
}

Level_Scene scene = Level_Scene.Build(int.Parse(args[0]), int.Parse(args[1]), args.Skip(2).ToArray());
scene.Begin();
Console.WriteLine(scene.State("start"));
// Triggers are hit in argument order; each state line is sampled 1.2 s (24 stub frames of 0.05 s)
// after its hit, and each next hit comes 2.5 s after the one before.
for (int i = 0; i < scene.triggers.Count; i++)
{
    scene.Hit(i);
    Engine.Run(1.2f);
    Console.WriteLine(scene.State(scene.triggers[i].name));
    Engine.Run(1.3f);
}
return 0;

/// <summary>
/// The scene that the Inspector would wire around the player's car, for one level's triggers.
/// </summary>
public class Level_Scene
{
    public Desitnation_Marker marker;
    public Gameplay_Script_Handler gsh;
    public AudioSource checkPointSound;
    public GameObject finalSpot;
    public List<GameObject> triggers = new List<GameObject>();

    // Stores the prefs as the level menu would, then builds the scene. Triggers named with "cp" or
    // "Final" form the marker chain, in their order; the others are loose objects.
    public static Level_Scene Build(int level, int mode, params string[] triggerNames)
    {
        // Written before Engine.Clear, which resets only objects, coroutines and the clock, so
        // these values stay in place.
        PlayerPrefs.SetInt("Selected_level", level);
        PlayerPrefs.SetInt("mode_selected", mode);
        // Objects created earlier drop out of the engine's list here, so the whole scene is built
        // after this call.
        Engine.Clear();

        Level_Scene scene = new Level_Scene();
        scene.gsh = new GameObject("Gameplay_Script").AddComponent<Gameplay_Script_Handler>();
        scene.gsh.levelComplete_Dailoug = Inactive(new GameObject("LevelComplete"));
        scene.gsh.levelFail_Dailoug = Inactive(new GameObject("LevelFail"));
        scene.checkPointSound = new GameObject("CheckPointSound").AddComponent<AudioSource>();

        Desitnation_Marker marker = new GameObject("Player_Car").AddComponent<Desitnation_Marker>();
        scene.marker = marker;
        marker.description = new GameObject("description").AddComponent<Text>();
        marker.hintText = new GameObject("hintText").AddComponent<Text>();
        marker.plusTimeText = new GameObject("plusTimeText").AddComponent<Text>();
        marker.timeObj = new GameObject("timeObj");
        marker.timeObj.AddComponent<Animator>();
        marker.arrowPointer = new GameObject("arrow").AddComponent<Arrowm>();
        marker.timeScript = new GameObject("Timer").AddComponent<TimeScript>();

        GameObject guideParent = new GameObject("DestinationGuide");
        foreach (string triggerName in triggerNames)
        {
            GameObject trigger = new GameObject(triggerName);
            trigger.tag = triggerName;
            trigger.AddComponent<Collider>();
            // Positions follow the count of all triggers made so far, chain and loose alike: the
            // first is at (10, 0, 10), the second at (20, 0, 10), and so on.
            trigger.transform.position = new Vector3(10 * (scene.triggers.Count + 1), 0, 10);
            if (triggerName.Contains("cp") || triggerName.Contains("Final"))
            {
                trigger.transform.SetParent(guideParent.transform);
                // Only the first chain trigger starts active, as childCount is 1 just after it is
                // parented and larger later; with "cp1", "drift1", "cp2", cp1 and the loose drift1
                // are on and cp2 is off.
                trigger.SetActive(guideParent.transform.childCount == 1);
            }
            scene.triggers.Add(trigger);
        }
        scene.finalSpot = Inactive(new GameObject("parkingSpot"));

        // Sized to level so index level - 1 exists, with lower slots left null; LEVEL 0 makes that
        // index -1 and throws IndexOutOfRangeException, and a negative LEVEL throws
        // OverflowException here.
        marker.destinationGuide_Parent = new GameObject[level];
        marker.finalParkingSpot = new GameObject[level];
        marker.destinationGuide_Parent[level - 1] = guideParent;
        marker.finalParkingSpot[level - 1] = scene.finalSpot;
        marker.circuit_destinationGuide_Parent = guideParent;
        marker.circuit_finalParkingSpot = scene.finalSpot;
        return scene;
    }

    static GameObject Inactive(GameObject gameObject)
    {
        gameObject.SetActive(false);
        return gameObject;
    }

    public void Begin()
    {
        // Awake then Start go only to the car object's components; no other object in the scene
        // receives either.
        marker.gameObject.SendMessage("Awake");
        marker.gameObject.SendMessage("Start");
    }

    public void Hit(int index)
    {
        // The trigger's Collider is passed as the argument, so a one-parameter OnTriggerEnter on
        // the car receives it and, through it, the trigger's name and tag.
        marker.gameObject.SendMessage("OnTriggerEnter", triggers[index].GetComponent<Collider>());
    }

    public string State(string step)
    {
        // The invariant culture keeps the timer's decimal mark a point in any locale; the arrow
        // part needs a target, since a null one throws NullReferenceException.
        return step + ": text=" + marker.description.text + " hint=" + marker.hintText.text
            + " plus=" + marker.plusTimeText.text
            + " timer=" + marker.timeScript.TimerVal.ToString(CultureInfo.InvariantCulture)
            + " arrow=" + marker.arrowPointer.target.name
            + " finalSpot=" + OnOff(finalSpot) + " complete=" + OnOff(gsh.levelComplete_Dailoug)
            + " fail=" + OnOff(gsh.levelFail_Dailoug) + " behavior=" + RCC_Settings.Instance.behaviorType
            + " sounds=" + checkPointSound.playCount;
    }

    static string OnOff(GameObject gameObject)
    {
        return gameObject.activeSelf ? "on" : "off";
    }
}
