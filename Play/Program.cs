/*
 * Drives the game from standard input: an optional first argument seeds Random, then a load plus
 * one Engine.Step builds the scene. Each line is tried in turn as a difficulty choice, a wait, a
 * public parameterless GameMasterScript method taken as a button, or a held key. Every handled
 * command is followed by one Status line read from the live objects.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: does Unity's part. Reads typed commands as the player's buttons and keys, runs the
// fixed steps, and prints a status line of what the screen shows after each command.
if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
SceneManager.sceneBuilder = Scene.Build;
SceneManager.LoadScene(0);
Engine.Step();
Console.WriteLine(Status());

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    var gms = UnityEngine.Object.FindAnyObjectByType<GameMasterScript>();
    // The second word is a step count, so "w 50" holds W for 50 steps and "wait 25" runs half a
    // second; a missing or non-numeric count gives 1.
    int count = words.Length > 1 && int.TryParse(words[1], out int n) ? n : 1;
    // The DeclaringType check below keeps out methods inherited from base classes, such as
    // ToString, so only the script's own public parameterless methods act as buttons.
    MethodInfo button = typeof(GameMasterScript).GetMethod(words[0], Type.EmptyTypes);
    if (words[0] == "easy" || words[0] == "hard")
    {
        gms.EasyToggle.isOn = words[0] == "easy";
        gms.HardToggle.isOn = words[0] == "hard";
    }
    else if (words[0] == "wait")
        Run(count);
    else if (button != null && button.DeclaringType == typeof(GameMasterScript))
        button.Invoke(gms, null);
    else if (Enum.TryParse(words[0], true, out KeyCode key) && key != KeyCode.None && !char.IsDigit(words[0][0]))
    {
        // The key parse ignores case but would also accept numeric strings, hence the digit check;
        // HeldSteps 0 makes GetKeyDown fire on the first held step only.
        Input.Held = key;
        Input.HeldSteps = 0;
        Run(count);
        Input.Held = KeyCode.None;
    }
    else
    {
        Console.WriteLine("unknown command: " + line);
        continue;
    }
    Console.WriteLine(Status());
}

static void Run(int steps)
{
    for (int i = 0; i < steps; i++) Engine.Step();
}

static string Status()
{
    var g = UnityEngine.Object.FindAnyObjectByType<GameMasterScript>();
    var r = g.GetComponent<RunMasterScript>();
    var a = g.GetComponent<AudioMasterScript>();
    var p = g.Player.GetComponent<PlayerScript>();
    var shown = new[] { g.StartCanvas, g.BackstoryCanvas, g.MovementCanvas, g.EndCanvas, g.LaserFlash, g.StationHatch }
        .Where(o => o.activeSelf).Select(o => o.name);
    var markers = new[] { r.Display_Sub, r.DisplayAnimal_1, r.DisplayAnimal_2, r.DisplayAnimal_3 }
        .Where(m => m.activeSelf).Select(m => $"{m.name}@({m.transform.position.x:F0},{m.transform.position.y:F0})");
    // Continuous streams always show their volume; a discrete stream shows "silent" once its
    // clip's length has passed.
    var sounds = a.ContinuousStreams.Select(c => $"{c.Clip.name} {c.AS.volume:F2}")
        .Concat(a.DiscreteStreams.Select(d => d.AS.isPlaying ? $"{d.AS.clip.name} {d.AS.volume:F2}" : "silent"));
    string end = g.EndCanvas.activeSelf ? g.endDescription.text.Replace("\n", " ") : "";
    return $"t={Time.time:F2} shown=[{string.Join(",", shown)}] end=\"{end}\" air={r.AirSlider.value:F1} " +
        $"power={r.PowerSlider.value:F1} distance={r.DistanceSlider.value:F1}/{r.DistanceSlider.maxValue:F1} " +
        $"arrow={r.Arrow.transform.eulerAngles.z:F0} torpedos={p.nTorpedosText.text} light={(p.HeadLightOn ? "on" : "off")} " +
        $"view={(p.AimCamera.activeSelf ? "aim" : "player")} state={p.State}/{p.JumpState} pos={p.transform.position} " +
        $"heading={p.transform.eulerAngles.y:F0} markers=[{string.Join(" ", markers)}] sound=[{string.Join(", ", sounds)}]";
}
