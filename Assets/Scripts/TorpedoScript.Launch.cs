/*
 * Launch point, heading and Ready flag, set by the player on firing.
 */
using UnityEngine;

public partial class TorpedoScript : MonoBehaviour
{
    [HideInInspector]
    public Vector3 StartPosition, StartHeading;
    [HideInInspector]
    public bool Ready;
}
