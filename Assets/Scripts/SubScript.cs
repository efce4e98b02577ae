/*
 * Moves a spawned sub across the player's view. It starts 20 units to the player's right of a
 * point 10 units ahead of the player. It steers toward that point, which is recomputed every step
 * while approaching, then heads 20 units to the left of a freshly taken centre and destroys itself
 * on arrival. During either leg, coming within 12 units while the headlight is on switches it to
 * ATTACK. It then turns toward the player and ends the game once aimed. Initialize must be called
 * after instantiation to cache components and set the start position.
 */
using UnityEngine;
using UnityEngine.AI;

public partial class SubScript : MonoBehaviour
{
    private NavMeshAgent Agent;
    private Vector3 Target;

    // Local enum //
    private enum enumState { GOTO_CENTER, GOTO_END, ATTACK };
    private enumState State;

    private const float PLAYER_DETECT_DISTANCE = 12f;
    private const float PLAYER_CLOSE_DISTANCE = 10f;

    private const float START_TO_CENTER_DISTANCE = 20f;

    private Vector3 StartPoint;
    private Vector3 CenterPoint;
    private Vector3 EndPoint;
    private Vector3 PlayerForward;

    private Quaternion rot90;

    private Rigidbody RB;
    private AudioSource AS;

    public void Initialize()
    {
        Agent = GetComponent<NavMeshAgent>();
        RB = GetComponent<Rigidbody>();
        AS = GetComponent<AudioSource>();

        //---------calculate start pos: ---------
        SetCenterPoint();

        rot90 = Quaternion.AngleAxis(90f, Vector3.up);
        // Rotating forward 90 degrees about the vertical gives the player's right. A player at the
        // origin facing +z gets a centre of (0, 0, 10) and a start of (20, 1, 10).
        Vector3 V = START_TO_CENTER_DISTANCE * (rot90 * PlayerForward);
        StartPoint = CenterPoint + V;
        StartPoint.y = 1f;
        transform.position = StartPoint;

        //---------other ---------
        State = enumState.GOTO_CENTER;
        AS.PlayOneShot(Klaxon);
    }

    private void FixedUpdate()
    {
        if (Global.DoNotRun) return;

        switch (State)
        {
            case enumState.GOTO_CENTER:
                // PlayerLightOn may change State to ATTACK; returning skips movement for this
                // step.
                if (PlayerLightOn())
                    return;
                if (Global.TargetReached(transform.position, CenterPoint))
                {
                    //calculate END pos:
                    SetCenterPoint();
                    Vector3 W = START_TO_CENTER_DISTANCE * (rot90 * PlayerForward);
                    // Subtracting the same sideways vector places the end 20 units to the player's
                    // left of the centre.
                    EndPoint = CenterPoint - W;

                    Agent.SetDestination(EndPoint);
                    State = enumState.GOTO_END;
                }
                // These lines still run on the step that switches to GOTO_END. From the next step,
                // GOTO_END steers toward EndPoint.
                PlayerForward = Global.Player.transform.forward;
                CenterPoint = Global.Player.transform.position + PLAYER_CLOSE_DISTANCE * PlayerForward;
                Agent.SetDestination(CenterPoint);
                break;

            case enumState.GOTO_END:
                if (PlayerLightOn())
                    return;
                else if (Global.TargetReached(transform.position, EndPoint))
                {
                    Destroy(gameObject);
                }
                else Agent.SetDestination(EndPoint);
                break;

            case enumState.ATTACK:
                Vector3 playerV = (Global.Player.transform.position - transform.position).normalized;
                Vector3 newV = transform.forward;
                playerV.y = 0f;
                newV.y = 0f;
                // Turns at most 0.01 radians (about 0.57 degrees) per step in the horizontal
                // plane, so a 90-degree turn takes about 157 steps.
                newV = Vector3.RotateTowards(newV, playerV, .01f, 0);
                transform.forward = newV;
                if (Vector3.Angle(newV, playerV) < 2f)
                {
                    GameMasterScript GMS = FindObjectOfType<GameMasterScript>();
                    GMS.EndGame("Because your Light was on, the Sub has lasered you.\nYour pressure suit has imploded.\nRIP...", true, 4f);
                    Destroy(gameObject);
                }
                break;
        }
    }

    private void SetCenterPoint()
    {
        PlayerForward = Global.Player.transform.forward;
        CenterPoint = Global.Player.transform.position + PLAYER_CLOSE_DISTANCE * PlayerForward;
    }

    /// <summary>
    /// True only when the player is within 12 units and the headlight is on. In that case it also
    /// switches the state to ATTACK.
    /// </summary>
    private bool PlayerLightOn()
    {
        if (Vector3.Distance(Global.Player.transform.position, transform.position) > PLAYER_DETECT_DISTANCE)
            return false;
        else if (!Global.PS.HeadLightOn)
            return false;
        else
        {
            State = enumState.ATTACK;
            return true;
        }
    }
}
