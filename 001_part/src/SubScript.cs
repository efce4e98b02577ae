using UnityEngine;

/// <summary>
/// Hostile submarine with three local states: going to the centre, going to the end and attacking.
/// </summary>
public class SubScript : MonoBehaviour
{
    // Local enum //
    private enum enumState { GOTO_CENTER, GOTO_END, ATTACK }

    public AudioClip Klaxon;  // Call to the aggressor

    public void Initialize() { }
}
