/*
 * Lays out the start of a run. The station goes on the z = 60 line and the player on the z = -60
 * line, each at a random x between -50 and 50. The habitat is placed 10 units from the player in a
 * random horizontal direction, and the player is turned to face it.
 */
using UnityEngine;

public partial class SetupMasterScript : MonoBehaviour
{
    private const float PLAYER_TO_HABITAT_DISTANCE = 10f;
    private const float HABITAT_LINE_Z = -60f;

    private const float STATION_LINE_Z = 60f;

    private const float MIN_X = -50f;
    private const float MAX_X = 50f;

    public void Initialize()
    {
        Global.Station = Station;
        float X = Random.Range(MIN_X, MAX_X);
        Global.Station.transform.position = new Vector3(X, 0f, STATION_LINE_Z);

        X = Random.Range(MIN_X, MAX_X);
        Global.Player.transform.position = new Vector3(X, 0f, HABITAT_LINE_Z);

        float angle = Random.Range(0f, 359f);
        // Rotates a 10-unit forward offset by the random yaw: an angle of 90 gives (10, 0, 0),
        // which puts the habitat 10 units along +x and points the player along +x.
        Vector3 P = Quaternion.Euler(0f, angle, 0f) * new Vector3(0f, 0f, PLAYER_TO_HABITAT_DISTANCE);
        Habitat.transform.position = Global.Player.transform.position + P;
        Global.Player.transform.forward = (Habitat.transform.position - Global.Player.transform.position).normalized;
    }
}
