/*
 * Drives the game scripts through the stubbed engine with xUnit, one fixed step of 0.02 s per
 * Engine.Step. Each test rebuilds the scene with NewScene, which seeds Random before the build so
 * placements repeat, or with StartRun, which also sets difficulty and presses StartGame. Steps,
 * Until and Hold advance time, and checks read scripts found in the scene or the Global statics.
 * Tests run one at a time because the engine, input and Random are static state.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Built on Play's scene; the seeds pick the act that a Hard run places at its first line.
public class GameTests
{
    /// <summary>
    /// Which act a seed yields depends on the order and number of Random calls during setup, so
    /// changing those gives these seeds other acts.
    /// </summary>
    const int SUB_SEED = 0, ATTACKER_SEED = 13, TWO_ATTACKERS_SEED = 12, NON_ATTACKER_SEED = 3;

    static GameMasterScript GMS => Object.FindAnyObjectByType<GameMasterScript>();
    static RunMasterScript RMS => GMS.GetComponent<RunMasterScript>();
    static Transform Player => Global.Player.transform;

    static void Steps(int n) { for (int i = 0; i < n; i++) Engine.Step(); }

    /// <summary>
    /// done is checked once more after the loop, so the result is true when it held at the last
    /// step; the default 3000 steps are 60 s of game time.
    /// </summary>
    static bool Until(Func<bool> done, int maxSteps = 3000)
    {
        for (int i = 0; i < maxSteps && !done(); i++) Engine.Step();
        return done();
    }

    static void Hold(KeyCode key, int steps = 1)
    {
        Input.Held = key;
        // HeldSteps 0 makes GetKeyDown true on the first held step only, so a press fires once
        // however many steps it lasts.
        Input.HeldSteps = 0;
        Steps(steps);
        Input.Held = KeyCode.None;
    }

    static void NewScene(int seed)
    {
        UnityEngine.Random.InitState(seed);
        SceneManager.sceneBuilder = Scene.Build;
        SceneManager.LoadScene(0);
        // LoadScene only flags the reload; this step clears the old objects and builds the new
        // scene.
        Engine.Step();
    }

    static void StartRun(int seed, bool easy = false)
    {
        NewScene(seed);
        GMS.EasyToggle.isOn = easy;
        GMS.StartGame();
    }

    // The diver crosses the first act line heading +z; the act appears 22 units ahead.
    static void CrossFirstActLine(int seed)
    {
        StartRun(seed);
        Player.position = new Vector3(0, 0, -39.9f);
        Player.forward = new Vector3(0, 0, 1);
        Engine.Step();
    }

    static bool Ended(string reason) => GMS.EndCanvas.activeSelf && GMS.endDescription.text.Contains(reason);

    [Fact]
    public void Torpedo_flies_along_its_heading_and_is_gone_past_20_units()
    {
        NewScene(1);
        var torpedo = Object.Instantiate(Global.PS.TorpedoPrefab, new Vector3(), Quaternion.identity);
        var ts = torpedo.GetComponent<TorpedoScript>();
        ts.StartHeading = new Vector3(1, 0, 0);
        ts.Ready = true;
        // A torpedo moves 0.3 units a step: 66 steps give 19.8, and the 67th takes it past 20,
        // where it is destroyed and compares equal to null.
        Steps(66);
        Assert.Equal(19.8f, torpedo.transform.position.x, 3);
        Engine.Step();
        Assert.True(torpedo == null);
    }

    [Fact]
    public void Hard_run_places_station_player_and_habitat()
    {
        StartRun(1);
        var station = Global.Station.transform.position;
        var habitat = GMS.GetComponent<SetupMasterScript>().Habitat.transform.position;
        // The station sits 120 units from the diver along z, and the habitat lies exactly 10 units
        // in front of him.
        Assert.Equal(60, station.z);
        Assert.InRange(station.x, -50, 50);
        Assert.Equal(-60, Player.position.z);
        Assert.Equal(0, Vector3.Distance(Player.position + 10 * Player.forward, habitat), 3);
        Assert.False(GMS.StartCanvas.activeSelf || Global.DoNotRun || Global.EasyDifficulty);
    }

    [Fact]
    public void Story_and_controls_screens_open_and_close()
    {
        NewScene(1);
        GMS.ShowBackstoryCanvas();
        Assert.True(GMS.BackstoryCanvas.activeSelf);
        GMS.HideBackstoryCanvas();
        GMS.ShowMovementCanvas();
        Assert.False(GMS.BackstoryCanvas.activeSelf);
        Assert.True(GMS.MovementCanvas.activeSelf);
        GMS.HideMovementCanvas();
        Assert.False(GMS.MovementCanvas.activeSelf);
    }

    [Fact]
    public void Air_runs_out_at_150_s_then_the_start_screen_is_back_for_a_new_run()
    {
        StartRun(1);
        // The run's 150 s of air are 7500 steps; checking at 7495 and again 10 steps later
        // brackets the moment air runs out.
        Steps(7495);
        Assert.False(GMS.EndCanvas.activeSelf);
        Steps(10);
        Assert.True(Ended("Air has run out"));
        Steps(202);
        Assert.True(GMS.StartCanvas.activeSelf && !GMS.EndCanvas.activeSelf && Global.DoNotRun);
        GMS.StartGame();
        Steps(50);
        // A new run refills air: one second later it reads 99.3, that is 100 less 100/150 of a
        // unit.
        Assert.Equal(99.3f, RMS.AirSlider.value, 1);
    }

    [Fact]
    public void Walking_backward_until_power_is_gone_ends_the_run()
    {
        StartRun(1);
        Player.forward = new Vector3(0, 0, 1);
        // 2490 steps at 0.06 units each are 149.4 units of path, just under the 150 that
        // PowerLeftAfter allows; 20 more steps use up the rest.
        Hold(KeyCode.S, 2490);
        Assert.Equal(PowerLeftAfter(2490 * 0.06f), RMS.PowerSlider.value, 1);
        Hold(KeyCode.S, 20);
        Assert.True(Ended("Power is gone"));
    }

    /// <summary>
    /// Power left after walking a path of the given length: 6 units leave 144 times POWER_FACTOR.
    /// </summary>
    static float PowerLeftAfter(float path) => (150 - path) * RunMasterScript.POWER_FACTOR;

    [Fact]
    public void TargetReached_compares_the_sea_floor_plane_only()
    {
        // The height difference of 1 is ignored; an offset of 0.3 on both x and z, about 0.42,
        // counts as reached, while 0.6 along z does not.
        Assert.True(Global.TargetReached(new Vector3(1, 1, 2), new Vector3(1.3f, 0, 2.3f)));
        Assert.False(Global.TargetReached(new Vector3(1, 0, 2), new Vector3(1, 0, 2.6f)));
    }

    [Fact]
    public void Walking_forward_spends_power_fills_distance_and_reaching_the_station_wins()
    {
        StartRun(1, easy: true);
        Vector3 toStation = Global.Station.transform.position - Player.position;
        Player.forward = toStation;
        Hold(KeyCode.W, 100);
        Assert.Equal(PlayerScript.enumState.WALKING_FORWARD, Global.PS.State);
        // 100 steps at 0.06 units give 6 units, on both the power and the distance gauges.
        Assert.Equal(PowerLeftAfter(6), RMS.PowerSlider.value, 1);
        Assert.Equal(6, RMS.DistanceSlider.value, 1);
        Hold(KeyCode.W, (int)(toStation.magnitude / 0.06f) - 100);
        Assert.True(Global.StationHatch.activeSelf);
        Assert.True(Ended("sucessfully reached the Military Station"));
    }

    [Fact]
    public void Jump_runs_its_phases_then_leaps_and_lands()
    {
        StartRun(1);
        Vector3 start = Player.position;
        Hold(KeyCode.Space);
        foreach (var phase in new[] { "EXTEND", "LEANING", "SQUAT", "SQUATTING" })
        {
            Assert.Equal($"JUMP/{phase}", $"{Global.PS.State}/{Global.PS.JumpState}");
            Hold(KeyCode.W, 10);
        }
        Steps(25);
        Assert.Equal("JUMPING/JUMP", $"{Global.PS.State}/{Global.PS.JumpState}");
        // 25 steps after the last phase the diver is 1.5 units up; 25 more and he has landed 3
        // units ahead of where he stood.
        Assert.Equal(1.5f, Player.position.y, 2);
        Steps(25);
        Assert.Equal(PlayerScript.enumState.IDLING, Global.PS.State);
        Assert.Equal(0, Vector3.Distance(start + 3 * Player.forward, Player.position), 3);
    }

    [Fact]
    public void Headlight_and_aim_view_switch_their_objects()
    {
        StartRun(1);
        var ps = Global.PS;
        // Each one-step Hold toggles once through GetKeyDown: L the headlight, Tab the aim view.
        Hold(KeyCode.L);
        Assert.True(ps.HeadLightOn && ps.PlayerSpotLight.activeSelf && !ps.AimSpotLight.activeSelf);
        Hold(KeyCode.Tab);
        Assert.True(ps.AimCamera.activeSelf && ps.Reticle.activeSelf && !ps.PlayerCamera.activeSelf);
        Assert.True(ps.AimSpotLight.activeSelf && !ps.PlayerSpotLight.activeSelf);
        Hold(KeyCode.L);
        Hold(KeyCode.Tab);
        Assert.True(!ps.HeadLightOn && !ps.AimSpotLight.activeSelf && !ps.PlayerSpotLight.activeSelf && ps.PlayerCamera.activeSelf);
    }

    [Fact]
    public void Torpedoes_run_out_at_seven()
    {
        StartRun(1);
        // Eight presses of F, but only seven torpedoes leave and the counter stops at 0.
        for (int i = 0; i < 8; i++) Hold(KeyCode.F);
        Assert.Equal("0", Global.PS.nTorpedosText.text);
        Assert.Equal(7, Object.FindObjectsOfType<TorpedoScript>().Length);
    }

    [Fact]
    public void Sub_lasers_a_lit_diver_and_passes_an_unlit_one()
    {
        CrossFirstActLine(SUB_SEED);
        Hold(KeyCode.L);
        Assert.True(RMS.Display_Sub.activeSelf);
        Assert.True(Until(() => GMS.EndCanvas.activeSelf));
        Assert.True(Ended("lasered you") && GMS.LaserFlash.activeSelf);
        Steps(10);
        Assert.False(GMS.LaserFlash.activeSelf);

        CrossFirstActLine(SUB_SEED);
        // Second run with the light left off: the sub leaves the scene without ending the run.
        Assert.True(Until(() => Object.FindAnyObjectByType<SubScript>() == null));
        Engine.Step();
        Assert.False(GMS.EndCanvas.activeSelf || RMS.Display_Sub.activeSelf);
    }

    [Fact]
    public void An_attacker_that_reaches_the_diver_eats_him()
    {
        CrossFirstActLine(ATTACKER_SEED);
        Assert.True(Until(() => GMS.EndCanvas.activeSelf));
        Assert.True(Ended("eaten"));
    }

    [Fact]
    public void A_torpedo_shocks_an_attacker_and_the_act_flees_and_is_gone()
    {
        CrossFirstActLine(TWO_ATTACKERS_SEED);
        Assert.True(RMS.DisplayAnimal_1.activeSelf && RMS.DisplayAnimal_2.activeSelf);
        Steps(50);
        Hold(KeyCode.F);
        // Both animals must turn to FLEE within 100 steps, 2 s, of the torpedo.
        Assert.True(Until(() => Object.FindObjectsOfType<AnimalScript>().All(a => a.State == AnimalScript.enumState.FLEE), 100));
        Assert.Empty(Object.FindObjectsOfType<TorpedoScript>());
        Assert.True(Until(() => Object.FindObjectsOfType<AnimalScript>().Length == 0));
        Engine.Step();
        Assert.False(Global.DoNotRun || RMS.DisplayAnimal_1.activeSelf || RMS.DisplayAnimal_2.activeSelf);
    }

    [Fact]
    public void A_non_attacker_close_to_the_diver_flees()
    {
        CrossFirstActLine(NON_ATTACKER_SEED);
        var animal = Object.FindAnyObjectByType<AnimalScript>();
        Assert.True(Until(() => animal.State != AnimalScript.enumState.APPROACH));
        Assert.Equal(AnimalScript.enumState.FLEE, animal.State);
        Assert.True(Until(() => animal == null));
        Assert.False(Global.DoNotRun);
    }

    [Fact]
    public void A_glide_reaches_its_target_in_exactly_Frames_steps_and_stops()
    {
        var stream = new Global.classContinuousStream
            { AS = new GameObject("Sea").AddComponent<AudioSource>(), MasterVolume = 0.5f, MasterPitch = 2 };
        // Volume 0, pitch 1, pan 0 now, gliding to volume 1, pitch 1.5, pan -1 over 4 frames.
        // After 3 frames volume is 3/4 of 1 times master 0.5, which is 0.375; after 5, one past
        // the glide, it holds 0.5, pitch 1.5 times master 2 = 3, and pan -1.
        stream.SetCurrent(0, 1, 0);
        stream.SetTarget(1, 1.5f, -1, 4);
        for (int i = 0; i < 3; i++) stream.IncrementCurrent();
        Assert.Equal(0.375f, stream.AS.volume, 4);
        stream.IncrementCurrent();
        stream.IncrementCurrent();
        Assert.Equal((0.5f, 3f, -1f), (stream.AS.volume, stream.AS.pitch, stream.AS.panStereo));
    }

    [Fact]
    public void A_discrete_stream_plays_falls_silent_for_its_pause_and_plays_again()
    {
        NewScene(1);
        var stream = GMS.GetComponent<AudioMasterScript>().DiscreteStreams[0];
        // The first step after the build has already started this stream.
        Assert.True(stream.PlayBusy && stream.AS.isPlaying);
        Assert.True(Until(() => !stream.PlayBusy));
        float silenceUp = stream.SilenceTimeUp;
        Assert.True(silenceUp > Time.time + 0.9f);
        Assert.True(Until(() => stream.PlayBusy));
        // Play resumes within 0.03 s, 1.5 steps, of SilenceTimeUp.
        Assert.InRange(Time.time, silenceUp, silenceUp + 0.03f);
    }
}
