/*
 * Builds the scene in code: the player with its cameras, lights and torpedo prefab, then one
 * GameMaster object carrying the game, setup, run and audio master scripts, each field wired to
 * the objects made here. Objects join Engine.Objects in creation order, so each step calls the
 * player's scripts before the master's, and prefabs are taken out of that list as soon as they are
 * made.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

// The scene, built in code as the scene file would hold it: objects, components and Inspector values.
public static class Scene
{
    /// <summary>
    /// The parent is set before localPosition so the offset is relative to it: PlayerCamera at (0,
    /// 1.6, -3) sits above and behind the player and moves with it.
    /// </summary>
    static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    // A prefab is kept out of the scene until Instantiate clones it.
    static GameObject Prefab(string name)
    {
        var g = Go(name);
        // The GameObject constructor has already registered it in Engine.Objects; components added
        // afterwards stay on the unregistered prefab and are copied by Instantiate.
        Engine.Objects.Remove(g);
        return g;
    }

    static T Ui<T>(string name, GameObject parent = null) where T : Component, new() => Go(name, parent).AddComponent<T>();

    // Blank placeholder clips: a name and a length, no sound.
    static AudioClip Clip(string name, float length = 2) => new AudioClip { name = name, length = length };

    /// <summary>
    /// minValue stays 0, so value is clamped to 0..max; DistanceSlider starts with a maximum of 1.
    /// </summary>
    static Slider Bar(string name, float max)
    {
        var s = Ui<Slider>(name);
        s.maxValue = max;
        return s;
    }

    public static void Build()
    {
        var player = Go("Player");
        var ps = player.AddComponent<PlayerScript>();
        ps.PlayerCamera = Go("PlayerCamera", player, 0, 1.6f, -3);
        ps.AimCamera = Go("AimCamera", player, 0, 1.6f, 0.5f);
        ps.PlayerSpotLight = Go("PlayerSpotLight", ps.PlayerCamera);
        ps.AimSpotLight = Go("AimSpotLight", ps.AimCamera);
        // A child of the player along its local z, so it stays MAX_PLAYER_SIGHT_DISTANCE straight
        // ahead whichever way the player turns.
        ps.PlayerTarget = Go("PlayerTarget", player, 0, 0, Global.MAX_PLAYER_SIGHT_DISTANCE);
        ps.Reticle = Go("Reticle");
        ps.nTorpedosText = Ui<TMP_Text>("TorpedoText");
        ps.Speed = 3;
        ps.TorpedoPrefab = Prefab("Torpedo");
        ps.TorpedoPrefab.AddComponent<TorpedoScript>();

        var master = Go("GameMaster");
        var gms = master.AddComponent<GameMasterScript>();
        gms.StartCanvas = Go("Start");
        gms.BackstoryCanvas = Go("Backstory");
        gms.MovementCanvas = Go("Controls");
        gms.EndCanvas = Go("End");
        gms.endDescription = Ui<TMP_Text>("EndDescription", gms.EndCanvas);
        gms.LaserFlash = Go("LaserFlash");
        gms.Player = player;
        gms.Station = Go("Station");
        gms.StationHatch = Go("StationHatch", gms.Station);
        gms.EasyToggle = Ui<Toggle>("EasyToggle", gms.StartCanvas);
        // Easy is on and Hard off when the scene loads; Play's easy and hard commands set both, so
        // only one is on.
        gms.EasyToggle.isOn = true;
        gms.HardToggle = Ui<Toggle>("HardToggle", gms.StartCanvas);

        var sms = master.AddComponent<SetupMasterScript>();
        sms.Habitat = Go("Habitat");
        sms.Station = gms.Station;

        var rms = master.AddComponent<RunMasterScript>();
        rms.Arrow = Go("Arrow");
        rms.AirSlider = Bar("AirSlider", 100);
        rms.PowerSlider = Bar("PowerSlider", 100);
        rms.DistanceSlider = Bar("DistanceSlider", 1);
        rms.Display_Sub = Go("Display_Sub");
        rms.DisplayAnimal_1 = Go("DisplayAnimal_1");
        rms.DisplayAnimal_2 = Go("DisplayAnimal_2");
        rms.DisplayAnimal_3 = Go("DisplayAnimal_3");
        foreach (var marker in new[] { rms.Display_Sub, rms.DisplayAnimal_1, rms.DisplayAnimal_2, rms.DisplayAnimal_3 })
            marker.SetActive(false);
        // The Camera components sit on the player's two camera children, so they move and turn
        // with the player.
        rms.PlayerCamera = ps.PlayerCamera.AddComponent<Camera>();
        rms.AimCamera = ps.AimCamera.AddComponent<Camera>();
        rms.AnimalPrefabs = new List<GameObject>();
        foreach (string name in new[] { "Ichthyosaur", "KillerWhale", "ReefShark" })
        {
            // Each animal prefab gets its own AudioSource and four clips named after it, such as
            // ReefSharkAttack.
            var animal = Prefab(name);
            animal.AddComponent<AudioSource>();
            var a = animal.AddComponent<AnimalScript>();
            a.ApproachSound = Clip(name + "Approach");
            a.ShockedSound = Clip(name + "Shocked");
            a.AttackSound = Clip(name + "Attack");
            a.FleeSound = Clip(name + "Flee");
            rms.AnimalPrefabs.Add(animal);
        }
        rms.Sub_Prefab = Prefab("Sub");
        rms.Sub_Prefab.AddComponent<NavMeshAgent>().speed = 4;
        rms.Sub_Prefab.AddComponent<Rigidbody>();
        rms.Sub_Prefab.AddComponent<AudioSource>();
        rms.Sub_Prefab.AddComponent<SubScript>().Klaxon = Clip("Klaxon", 3);

        var ams = master.AddComponent<AudioMasterScript>();
        ams.ContinuousStreams = new List<Global.classContinuousStream>();
        // Each continuous stream gets its own AudioSource on the master object, a 10 second clip,
        // half master volume and normal pitch.
        foreach (string name in new[] { "SeaHum", "Bubbles" })
            ams.ContinuousStreams.Add(new Global.classContinuousStream
                { AS = master.AddComponent<AudioSource>(), Clip = Clip(name, 10), MasterVolume = 0.5f, MasterPitch = 1 });
        ams.DiscreteStreams = new List<AudioMasterScript.classDiscreteStream>();
        for (int i = 0; i < 2; i++)
            ams.DiscreteStreams.Add(new AudioMasterScript.classDiscreteStream
                { AS = master.AddComponent<AudioSource>(), MasterVolume = 0.8f, MasterPitch = 1 });
        // Lengths of 3, 1.5 and 1 seconds are what the stub's isPlaying measures elapsed steps
        // against.
        ams.DiscreteSounds = new List<AudioClip> { Clip("WhaleSong", 3), Clip("HullCreak", 1.5f), Clip("SonarPing", 1) };
    }
}
