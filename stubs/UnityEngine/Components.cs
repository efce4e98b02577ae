// Stand-in for the Unity engine's components (not rebuilt): no sound, renderer or physics, only
// what the game's scripts and Play call.
using System;
using UnityEngine;

namespace UnityEngine
{
    public class Rigidbody : Component { }

    public class AudioClip : Object
    {
        public float length;  // seconds; the clips are blank placeholders
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1, pitch = 1, panStereo;
        int startStep = -1;

        public void Play() => startStep = Engine.Steps;
        public void PlayOneShot(AudioClip clip) { }
        public bool isPlaying => startStep >= 0 && clip != null
            && (loop || (Engine.Steps - startStep) * Time.fixedDeltaTime < clip.length);
    }

    public class Camera : Component
    {
        // A pinhole camera with a 60 degree vertical view onto a 1920 x 1080 screen.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = 540 / MathF.Tan(30 * Quaternion.Deg2Rad);
            return new Vector3(960 + f * p.x / p.z, 540 + f * p.y / p.z, p.z);
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        Vector3? destination;

        public bool SetDestination(Vector3 target) { destination = target; return true; }

        // Straight toward the destination at speed; no navigation mesh.
        void FixedUpdate()
        {
            if (destination is not Vector3 d) return;
            Vector3 v = d - transform.position;
            float s = speed * Time.fixedDeltaTime;
            transform.position = v.magnitude <= s ? d : transform.position + s * v.normalized;
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float minValue, maxValue = 1;
        float v;
        public float value { get => v; set => v = Math.Clamp(value, minValue, maxValue); }
    }

    public class Toggle : Component
    {
        public bool isOn;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Action sceneBuilder;  // the scene's code, handed in by Play
        internal static bool pending;

        // As in Unity, the scene is cleared and built again before the next step; statics stay.
        public static void LoadScene(int sceneBuildIndex) => pending = true;
    }
}

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text;
    }
}
