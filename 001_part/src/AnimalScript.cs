using UnityEngine;

public class AnimalScript : MonoBehaviour
{
    [HideInInspector]
    public enum enumState { APPROACH, SHOCKED, FLEE, ATTACK }
    /// <summary>
    /// HideInInspector keeps State out of the Inspector while it stays public to other scripts.
    /// </summary>
    [HideInInspector]
    public enumState State;

    public GameObject Body;
    public AudioClip ApproachSound, ShockedSound, AttackSound, FleeSound;

    public void Initialize(bool doAttack) { }

}
