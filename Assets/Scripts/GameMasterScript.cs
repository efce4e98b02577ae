/*
 * Runs the game's start and end. Start publishes the scene's player and station objects to Global
 * and hides the hatch and the flash. It shows only the start canvas while Global.DoNotRun holds
 * every run script still. StartGame resets air and power, initializes the setup code and then the
 * run code, and clears DoNotRun. EndGame sets DoNotRun again, shows the reason and reloads scene 0
 * after the given delay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class GameMasterScript : MonoBehaviour
{
    public GameObject StartCanvas, BackstoryCanvas, MovementCanvas, EndCanvas;
    public TMP_Text endDescription;
    public GameObject LaserFlash;
    public GameObject Player, Station, StationHatch;
    public Toggle EasyToggle, HardToggle;

    private void Start()
    {
        Global.Player = Player;
        Global.PS = Player.GetComponent<PlayerScript>();
        Global.Station = Station;
        Global.StationHatch = StationHatch;
        StationHatch.SetActive(false);
        LaserFlash.SetActive(false);

        StartCanvas.SetActive(true);
        BackstoryCanvas.SetActive(false);
        MovementCanvas.SetActive(false);
        EndCanvas.SetActive(false);

        // Nothing runs until the start button is pressed
        Global.DoNotRun = true;
    }

    public void StartGame()
    {
        Global.EasyDifficulty = EasyToggle.isOn;
        StartCanvas.SetActive(false);

        Global.CurrentAir = Global.AIR_START;
        Global.CurrentPower = Global.POWER_START;
        GetComponent<SetupMasterScript>().Initialize();
        GetComponent<RunMasterScript>().Initialize();

        Global.DoNotRun = false;
    }
     
    public void ShowBackstoryCanvas() { BackstoryCanvas.SetActive(true); }
    public void HideBackstoryCanvas() { BackstoryCanvas.SetActive(false); }
    public void ShowMovementCanvas() { MovementCanvas.SetActive(true); }
    public void HideMovementCanvas() { MovementCanvas.SetActive(false); }

    public void EndGame(string reason, bool lasered, float delay)
    {
        // Stops the run's scripts, so EndGame is not called again
        Global.DoNotRun = true;

        endDescription.text = reason;
        EndCanvas.SetActive(true);
        if (lasered)
        {
            LaserFlash.SetActive(true);
            // Invoke finds methods by name, so renaming RemoveFlash or AllDone silently stops
            // these calls.
            Invoke("RemoveFlash", 0.2f);
        }
        Invoke("AllDone", delay);
    }

    public void RemoveFlash() { LaserFlash.SetActive(false); }

    /// <summary>
    /// Reloading scene 0 runs Start again, which resets the Global object references and DoNotRun.
    /// </summary>
    public void AllDone() { SceneManager.LoadScene(0); }
}
