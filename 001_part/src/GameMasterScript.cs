using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class GameMasterScript : MonoBehaviour
{
    /// <summary>
    /// Each canvas is one screen: start, story, controls and end, shown by the Show and Hide
    /// methods below.
    /// </summary>
    public GameObject StartCanvas, BackstoryCanvas, MovementCanvas, EndCanvas;
    public TMP_Text endDescription;
    public GameObject LaserFlash;
    public GameObject Player, Station, StationHatch;
    /// <summary>
    /// Easy and hard toggles choose the mode offered before the game starts.
    /// </summary>
    public Toggle EasyToggle, HardToggle;

    public void StartGame() { }
     
    public void ShowBackstoryCanvas() { }
    public void HideBackstoryCanvas() { }
    public void ShowMovementCanvas() { }
    public void HideMovementCanvas() { }

    public void EndGame(string reason, bool Sub, float thyme) { }

    public void RemoveFlash() { }

    public void AllDone() { }
}
