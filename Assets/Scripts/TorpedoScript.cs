/*
 * Once Ready is set, moves the torpedo 0.3 units per physics step along StartHeading. It destroys
 * the torpedo when it is more than 20 units from StartPosition, on about the 67th step.
 */
using UnityEngine;

public partial class TorpedoScript : MonoBehaviour
{
    private const float SPEED = 15f;

    private const float MAX_DISTANCE = 20f;

    private const float FRAME_DISTANCE = .3f;

    private void Awake()
    {
        // Keeps the torpedo still until it has been given its launch data and marked Ready.
        Ready = false;
    }

    private void FixedUpdate()
    {
        if (Ready)
        {
            transform.position = transform.position + FRAME_DISTANCE * StartHeading;

            if (Vector3.Distance(StartPosition, transform.position) > MAX_DISTANCE)
                Destroy(gameObject);
        }
    }
}
