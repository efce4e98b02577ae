/*
 * Inspector references to the habitat and station scene objects.
 */
using UnityEngine;

public partial class SetupMasterScript : MonoBehaviour
{
    public GameObject Habitat, Station;
}
