using UnityEngine;
using TMPro;

public class PlayerScript : MonoBehaviour
{
    // State
    public enum enumState { IDLING, TURNING, WALKING_FORWARD, WALKING_BACKWARD, JUMP, JUMPING }
    /// <summary>
    /// Jump phases are tracked apart from the main State.
    /// </summary>
    public enum enumJumpState { NONE, EXTEND, LEANING, SQUAT, SQUATTING, JUMP }

    // Other variables
    [HideInInspector]
    public bool HeadLightOn;

    public GameObject TorpedoPrefab;
    /// <summary>
    /// Public for other scripts but hidden from the Inspector.
    /// </summary>
    [HideInInspector]
    public int nTorpedos;
    public TMP_Text nTorpedosText;

    /// <summary>
    /// The player and aim cameras each have their own spotlight, listed below.
    /// </summary>
    public GameObject PlayerCamera, AimCamera;
    public GameObject Reticle;
    public GameObject PlayerSpotLight, AimSpotLight;
    
    public float Speed;

    public GameObject PlayerTarget; // A kind of gun sight target acquisition device
    

    // The states that the player can be in

    public enumState State;
    public enumJumpState JumpState;

}
