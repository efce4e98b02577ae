/*
 * Drives one sea animal as a small state machine run every fixed step. It swims toward the player,
 * and on coming within 8 units it either attacks or flees, as chosen at Initialize. An attacking
 * animal that reaches the player ends the game through GameMasterScript, and a fleeing one is
 * destroyed once it is 25 units away. A ready torpedo within 1.5 units is destroyed, shocks the
 * animal and is reported to RunMasterScript. Initialize must run before the first fixed step,
 * because it fetches the AudioSource that every state change plays through.
 */
using UnityEngine;

public class AnimalScript : MonoBehaviour
{
    [HideInInspector]
    public enum enumState { APPROACH, SHOCKED, FLEE, ATTACK }
    [HideInInspector]
    public enumState State;

    public GameObject Body;
    public AudioClip ApproachSound, ShockedSound, AttackSound, FleeSound;

    private const float APPROACH_SPEED = 2f;
    private const float ATTACK_SPEED = 5f;
    private const float FLEE_SPEED = 6f;
    private const float PLAYER_CLOSE_DISTANCE = 8f;
    private const float TORPEDO_HIT_DISTANCE = 1.5f;

    private bool DoAttack;
    private AudioSource AS;

    public void Initialize(bool doAttack)
    {
        AS = GetComponent<AudioSource>();
        transform.localScale = Random.Range(Global.MIN_ANIMAL_SCALE, Global.MAX_ANIMAL_SCALE) * Vector3.one;
        DoAttack = doAttack;
        SetState(enumState.APPROACH, ApproachSound);
    }

    private void FixedUpdate()
    {
        if (Global.DoNotRun) return;

        Vector3 toPlayer = Global.Player.transform.position - transform.position;
        // SHOCKED has no case, so a shocked animal stops moving but still runs the torpedo check
        // below.
        switch (State)
        {
            case enumState.APPROACH:
                Swim(toPlayer, APPROACH_SPEED);
                if (toPlayer.magnitude < PLAYER_CLOSE_DISTANCE)
                {
                    if (DoAttack) SetState(enumState.ATTACK, AttackSound);
                    else SetState(enumState.FLEE, FleeSound);
                }
                break;

            case enumState.ATTACK:
                Swim(toPlayer, ATTACK_SPEED);
                if (Global.TargetReached(transform.position, Global.Player.transform.position))
                {
                    GameMasterScript GMS = FindAnyObjectByType<GameMasterScript>();
                    GMS.EndGame("An animal has eaten you.\nYou were its lunch.\nRIP...", false, 4f);
                }
                break;

            case enumState.FLEE:
                // The animal swims along the reversed vector, and the return skips the torpedo
                // check, so a fleeing animal can't be shocked.
                Swim(-toPlayer, FLEE_SPEED);
                if (toPlayer.magnitude > Global.PLAYER_IDENTIFIED)
                    Destroy(gameObject);
                return;
        }

        // A torpedo that reaches the animal is used up and shocks it
        foreach (TorpedoScript TS in FindObjectsOfType<TorpedoScript>())
        {
            if (TS.Ready && Vector3.Distance(TS.transform.position, transform.position) < TORPEDO_HIT_DISTANCE)
            {
                Destroy(TS.gameObject);
                SetState(enumState.SHOCKED, ShockedSound);
                FindAnyObjectByType<RunMasterScript>().AnimalShocked();
                return;
            }
        }
    }

    // Swims on the sea floor's plane along V
    private void Swim(Vector3 V, float speed)
    {
        V.y = 0f;
        // Facing is set from the flattened vector, so the animal turns without tilting.
        transform.forward = V;
        transform.position = transform.position + speed * Time.fixedDeltaTime * V.normalized;
    }

    private void SetState(enumState S, AudioClip clip)
    {
        State = S;
        AS.PlayOneShot(clip);
    }
}
