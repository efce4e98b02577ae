/*
 * Holds the state and tuning values that every script shares through static fields, plus small
 * helpers. GameMasterScript fills in the scene objects and DoNotRun at Start, and air and power at
 * StartGame. classContinuousStream glides an AudioSource's volume, pitch and pan linearly to a
 * target over a set number of fixed steps, and AudioMasterScript uses it.
 */
using UnityEngine;

public class Global : MonoBehaviour
{
    // Global variables (static) //
    public static GameObject Player;
    public static PlayerScript PS;

    public const float MAX_PLAYER_SIGHT_DISTANCE = 20;

    public const int MAX_TORPEDOS = 7;
    public const float MAX_TORPEDO_DISTANCE = 30;

    public const float AIR_START = 150;
    public static float CurrentAir;
    public const float POWER_START = 150;
    public static float CurrentPower;

    public static GameObject Station;
    public static GameObject StationHatch;

    // Distances that matter //
    public const float PLAYER_IDENTIFIED = 25f;   
    public const float PLAYER_AT_HATCH = 0.5f;  

    // Animal scales //
    public const float MAX_ANIMAL_SCALE = 1.1f;
    public const float MIN_ANIMAL_SCALE = 0.7f;

    // Globals of GameMasterScript //
    public static bool EasyDifficulty;

    // Globals of AnimalScript //
    public static bool DoNotRun;

    /// <summary>
    /// Compares x and z only: the sub swims at y = 1 toward points at the player's height.
    /// </summary>
    public static bool TargetReached(Vector3 vec1, Vector3 vec2)
    {
        vec1.y = vec2.y;
        // Example: (3,1,4) and (3.3,5,4.3) are about 0.42 apart once the heights match, so the
        // target counts as reached.
        return Vector3.Distance(vec1, vec2) < PLAYER_AT_HATCH;
    }

    public static bool GetRandomTrueFalse() { return Random.Range(0, 2) == 0; }

    /// <summary>
    /// Random.Range with ints excludes the top value, so this is true with a chance of 1 in n;
    /// GetOneInN(4) is true 25% of the time.
    /// </summary>
    public static bool GetOneInN(int n) { return Random.Range(0, n) == 0; }


    [System.Serializable]
    public class classContinuousStream
    {
        public AudioSource AS;
        public AudioClip Clip;
        public float MasterVolume, MasterPitch;

        [HideInInspector]
        public float CurrentVolume, CurrentPitch, CurrentPan;

        // Glide toward a target: the step per frame and the frames left (0 once there)
        [HideInInspector]
        public int FramesLeft;
        private float TargetVolume, TargetPitch, TargetPan;
        private float StepVolume, StepPitch, StepPan;

        public void SetCurrent(float CVolume, float CPitch, float CPan)
        {
            CurrentVolume = CVolume;
            CurrentPitch = CPitch;
            CurrentPan = CPan;
            // Volume and pitch are scaled by the master values, but pan is not.
            AS.volume = CurrentVolume * MasterVolume;
            AS.pitch = CurrentPitch * MasterPitch;
            AS.panStereo = CurrentPan;
        }

        public void IncrementCurrent()
        {
            if (FramesLeft == 0) return;
            FramesLeft--;
            // The last step snaps to the target, so rounding in the added steps never leaves the
            // value off.
            if (FramesLeft == 0)
                SetCurrent(TargetVolume, TargetPitch, TargetPan);
            else
                SetCurrent(CurrentVolume + StepVolume, CurrentPitch + StepPitch, CurrentPan + StepPan);
        }

        public void SetTarget(float TVolume, float TPitch, float TPan, int Frames)
        {
            TargetVolume = TVolume;
            TargetPitch = TPitch;
            TargetPan = TPan;
            // Example: a volume glide from 0.2 to 0.8 over 100 frames steps by 0.006 per frame.
            StepVolume = (TVolume - CurrentVolume) / Frames;
            StepPitch = (TPitch - CurrentPitch) / Frames;
            StepPan = (TPan - CurrentPan) / Frames;
            FramesLeft = Frames;
        }
    }


}
