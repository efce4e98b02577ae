/*
 * Slider references and scale factors, plus an act type paired with a position.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public partial class RunMasterScript : MonoBehaviour
{
    private struct strucActsToBePlaced
    {
        public enumActType ActType;
        public Vector3 Position;
        // -------
        public strucActsToBePlaced(enumActType AT, Vector3 P) { ActType = AT; Position = P; }
    }

    public Slider AirSlider;
    /// <summary>
    /// Maps the starting air of 150 to 100 on the slider, so 75 shows as 50.
    /// </summary>
    public const float AIR_FACTOR = 100f / 150f;
    public Slider PowerSlider;
    public const float POWER_FACTOR = 100f / 150f;
}
