/*
 * Keeps two kinds of background audio going. Each continuous stream loops its clip. Whenever its
 * last glide is done, it picks a random volume, pitch and pan and glides to them over 50 to 249
 * fixed steps. Each discrete stream alternates between playing one random clip from DiscreteSounds
 * and a random silence of 1 to 5 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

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

    private const float MIN_SILENCE = 1f, MAX_SILENCE = 5f;   // seconds between one-off sounds
    private const int MIN_GLIDE_FRAMES = 50, MAX_GLIDE_FRAMES = 250;

    private void Start()
    {
        foreach (Global.classContinuousStream CS in ContinuousStreams)
        {
            CS.AS.clip = CS.Clip;
            CS.AS.loop = true;
            // The stream starts silent at normal pitch and centred. FramesLeft is 0, so the first
            // fixed step already sets a glide target.
            CS.SetCurrent(0f, 1f, 0f);
            CS.AS.Play();
        }
    }

    private void FixedUpdate()
    {
        // Each continuous stream glides to a new random target once it has reached the last one
        foreach (Global.classContinuousStream CS in ContinuousStreams)
        {
            CS.IncrementCurrent();
            if (CS.FramesLeft == 0)
                CS.SetTarget(Random.Range(0.2f, 1f), Random.Range(0.8f, 1.2f), Random.Range(-1f, 1f),
                    Random.Range(MIN_GLIDE_FRAMES, MAX_GLIDE_FRAMES));
        }

        foreach (classDiscreteStream DS in DiscreteStreams)
        {
            // The silence is timed from when the clip ends, which is only seen once isPlaying
            // turns false.
            if (DS.PlayBusy)
            {
                if (!DS.AS.isPlaying)
                {
                    DS.PlayBusy = false;
                    DS.SilenceTimeUp = Time.time + Random.Range(MIN_SILENCE, MAX_SILENCE);
                }
            }
            else if (Time.time >= DS.SilenceTimeUp)
            {
                DS.AS.clip = DiscreteSounds[Random.Range(0, DiscreteSounds.Count)];
                // Volume and pitch come straight from the master values, with no glide.
                DS.AS.volume = DS.MasterVolume;
                DS.AS.pitch = DS.MasterPitch;
                DS.AS.Play();
                DS.PlayBusy = true;
            }
        }
    }
}
