using UnityEngine;

/// <summary>
/// Hostile submarine with three local states: going to the centre, going to the end and attacking.
/// </summary>
public partial class SubScript : MonoBehaviour
{
    public AudioClip Klaxon;  // Call to the aggressor
}
