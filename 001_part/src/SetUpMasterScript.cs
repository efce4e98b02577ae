using UnityEngine;

public class SetupMasterScript : MonoBehaviour
{
    /// <summary>
    /// Habitat and Station are scene objects assigned in the Inspector.
    /// </summary>
    public GameObject Habitat, Station;

    public void Initialize() { }
}
