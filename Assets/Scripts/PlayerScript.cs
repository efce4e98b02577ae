/*
 * Moves the player from the keyboard each fixed step while Global.DoNotRun is false. L toggles the
 * headlight, Tab swaps between the player camera and the aim camera, and F fires a torpedo while
 * any are left. A jump, started with Space, runs to its end before walking or turning is read
 * again. Otherwise W, S, A and D are checked in that order, so only one of them acts per step.
 * State and JumpState record what the player is doing.
 */
using UnityEngine;
using TMPro;

public class PlayerScript : MonoBehaviour
{
    // State
    public enum enumState { IDLING, TURNING, WALKING_FORWARD, WALKING_BACKWARD, JUMP, JUMPING }
    /// <summary>
    /// Jump advances through these by incrementing JumpState, so the order of the members sets the
    /// order of the phases.
    /// </summary>
    public enum enumJumpState { NONE, EXTEND, LEANING, SQUAT, SQUATTING, JUMP }

    // Other variables
    [HideInInspector]
    public bool HeadLightOn;

    public GameObject TorpedoPrefab;
    [HideInInspector]
    public int nTorpedos;
    public TMP_Text nTorpedosText;

    public GameObject PlayerCamera, AimCamera;
    public GameObject Reticle;
    public GameObject PlayerSpotLight, AimSpotLight;
    
    public float Speed;

    public GameObject PlayerTarget; // A kind of gun sight target acquisition device
    

    // The states that the player can be in

    public enumState State;
    public enumJumpState JumpState;

    private const float TURN_SPEED = 90f;       // degrees per second
    private const int JUMP_PHASE_STEPS = 10;    // fixed steps of each wind-up phase
    private const int JUMP_STEPS = 50;          // fixed steps in the air
    private const float JUMP_LENGTH = 3f;
    private const float JUMP_HEIGHT = 1.5f;
    /// <summary>
    /// Counts fixed steps within the current jump phase.
    /// </summary>
    private int JumpSteps;
    /// <summary>
    /// This is the position at the Space press; the whole leap is placed relative to it.
    /// </summary>
    private Vector3 JumpStart;

    private void Start()
    {
        nTorpedos = Global.MAX_TORPEDOS;
        nTorpedosText.text = nTorpedos.ToString();
        HeadLightOn = false;
        PlayerCamera.SetActive(true);
        AimCamera.SetActive(false);
        Reticle.SetActive(false);
        SetLights();
        State = enumState.IDLING;
        JumpState = enumJumpState.NONE;
    }

    private void FixedUpdate()
    {
        if (Global.DoNotRun) return;

        if (Input.GetKeyDown(KeyCode.L))
        {
            HeadLightOn = !HeadLightOn;
            SetLights();
        }
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            bool aim = !AimCamera.activeSelf;
            AimCamera.SetActive(aim);
            Reticle.SetActive(aim);
            PlayerCamera.SetActive(!aim);
            SetLights();
        }
        if (Input.GetKeyDown(KeyCode.F) && nTorpedos > 0)
            FireTorpedo();

        // Walking keys wait until he has landed
        if (JumpState != enumJumpState.NONE)
            Jump();
        else if (Input.GetKeyDown(KeyCode.Space))
        {
            State = enumState.JUMP;
            JumpState = enumJumpState.EXTEND;
            JumpSteps = 0;
            JumpStart = transform.position;
        }
        else if (Input.GetKey(KeyCode.W))
        {
            State = enumState.WALKING_FORWARD;
            transform.position = transform.position + Speed * Time.fixedDeltaTime * transform.forward;
        }
        else if (Input.GetKey(KeyCode.S))
        {
            State = enumState.WALKING_BACKWARD;
            transform.position = transform.position - Speed * Time.fixedDeltaTime * transform.forward;
        }
        else if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D))
        {
            State = enumState.TURNING;
            // A wins when both turn keys are held. At a 0.02 s fixed step this turns 1.8 degrees
            // per step.
            float angle = (Input.GetKey(KeyCode.A) ? -TURN_SPEED : TURN_SPEED) * Time.fixedDeltaTime;
            transform.forward = Quaternion.AngleAxis(angle, Vector3.up) * transform.forward;
        }
        else State = enumState.IDLING;
    }

    // The wind-up phases, then the leap forward, up and down again to the floor
    private void Jump()
    {
        JumpSteps++;
        if (JumpState != enumJumpState.JUMP)
        {
            if (JumpSteps == JUMP_PHASE_STEPS)
            {
                JumpState++;
                JumpSteps = 0;
                if (JumpState == enumJumpState.JUMP) State = enumState.JUMPING;
            }
            return;
        }
        float f = (float)JumpSteps / JUMP_STEPS;
        // Forward distance grows linearly to 3 units while the height follows a parabola. At f =
        // 0.5 the height is 4 × 0.5 × 0.5 × 1.5 = 1.5 units, and at f = 1 it is back to the start
        // height.
        transform.position = JumpStart + f * JUMP_LENGTH * transform.forward + 4f * f * (1f - f) * JUMP_HEIGHT * Vector3.up;
        if (JumpSteps == JUMP_STEPS)
        {
            JumpState = enumJumpState.NONE;
            State = enumState.IDLING;
        }
    }

    // Only the spotlight of the camera in use is lit
    private void SetLights()
    {
        PlayerSpotLight.SetActive(HeadLightOn && PlayerCamera.activeSelf);
        AimSpotLight.SetActive(HeadLightOn && AimCamera.activeSelf);
    }

    private void FireTorpedo()
    {
        Vector3 P = transform.position + transform.forward;
        GameObject Torpedo = Instantiate(TorpedoPrefab, P, transform.rotation);
        TorpedoScript TS = Torpedo.GetComponent<TorpedoScript>();
        TS.StartPosition = P;
        // The heading points at PlayerTarget from the launch point, not along the player's facing.
        TS.StartHeading = (PlayerTarget.transform.position - P).normalized;
        // Ready is set last, and animals only react to torpedoes whose Ready is true.
        TS.Ready = true;

        nTorpedos--;
        nTorpedosText.text = nTorpedos.ToString();
    }
}
