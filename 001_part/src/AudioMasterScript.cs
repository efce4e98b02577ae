using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the one-off streams and the continuous streams, each with its own AudioSource plus master
/// volume and pitch.
/// </summary>
public class AudioMasterScript : MonoBehaviour
{
    // Information for a "one-off" sound.
    [System.Serializable]
    public class classDiscreteStream
    {
        public AudioSource AS;
        public float MasterVolume, MasterPitch;

        // Internal stuff
        [HideInInspector]
        public bool PlayBusy;
        [HideInInspector]
        public float SilenceTimeUp;
    }

    public List<classDiscreteStream> DiscreteStreams;
    public List<AudioClip> DiscreteSounds;

    public List<Global.classContinuousStream> ContinuousStreams;
}
