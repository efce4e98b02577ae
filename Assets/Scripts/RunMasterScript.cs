/*
 * Runs one trip from the player's start to the station. Each physics step it checks for arrival,
 * counts air down by elapsed time and power down by distance moved, and updates the sliders and a
 * compass arrow. It also spawns up to two queued encounters ("acts") as the player crosses set z
 * lines. Initialize must run before FixedUpdate, because it caches GMS, the start distance,
 * LastPoint and the act queue. Screen markers are then placed over whichever spawned sub or
 * animals are active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class RunMasterScript : MonoBehaviour
{
    /// <summary>
    /// Straight-line distance at Initialize; it is the distance slider's maximum, and the slider
    /// shows how much of it has been closed.
    /// </summary>
    private float PlayerToStationStart;
    private float PlayerToStationDistance;
    /// <summary>
    /// Set once, when the player first comes within ACT_2_LINE_Z (25) units of the station, so the
    /// hatch is switched on only once.
    /// </summary>
    private bool HatchEnabled;
    public GameObject Arrow;

    private float DistanceTravelled;
    /// <summary>
    /// Player position at the previous physics step, so that power is charged for path length
    /// rather than net displacement.
    /// </summary>
    private Vector3 LastPoint;

    private float StartTime;

    public Slider DistanceSlider;

    public GameObject Display_Sub;
    public GameObject DisplayAnimal_1;
    public GameObject DisplayAnimal_2;
    public GameObject DisplayAnimal_3;

    public Camera PlayerCamera;
    public Camera AimCamera;

    public List<AudioClip> Ichthyosaur_Sound;
    public List<AudioClip> KillerWhale_Sound;
    public List<AudioClip> ReefShark_Sound;

    private GameMasterScript GMS;

    //---------- Acts ----------------------

    private enum enumActType { ONE_ANIMAL, TWO_ANIMALS, SUB };
    private enumActType ActType;
    private const int NUMBER_ACT_TYPES = 3; // no need to change this

    private const float PLACE_DISTANCE = 22f; // slightly more than TorpedoRange
    public List<GameObject> AnimalPrefabs;
    public GameObject Sub_Prefab;
    private GameObject Animal_1;
    private GameObject Animal_2;
    private GameObject Sub;

    //watch out - these place points go through the middle of the map, but no deadly animals are in the middle 
    private const float ACT_1_LINE_Z = -40f;
    private const float ACT_2_LINE_Z = 25f;

    private const float MIN_X = -50f;
    private const float MAX_X = 50f;

    /// <summary>
    /// Pending acts; an entry is removed as soon as its act is spawned, so each act spawns once.
    /// </summary>
    private List<strucActsToBePlaced> ActsToBePlaced;
    private int nActsToBePlaced;

    //--------------------------------------

    public void Initialize()
    {
        GMS = FindAnyObjectByType<GameMasterScript>();

        PlayerToStationStart = Vector3.Distance(Global.Player.transform.position, Global.Station.transform.position);
        DistanceTravelled = 0f;
        DistanceSlider.maxValue = PlayerToStationStart;
        DistanceSlider.minValue = 0f;

        StartTime = Time.time;

        LastPoint = Global.Player.transform.position;

        HatchEnabled = false;

        ActsInitialize();
    }

    private void FixedUpdate()
    {
        if (Global.DoNotRun) return;

        //---------------- stop conditions -------
        PlayerToStationDistance = Vector3.Distance(Global.Player.transform.position, Global.Station.transform.position);
        // Arrival counts only after the hatch has been enabled; the 25-unit hatch radius is
        // crossed before the 0.5-unit arrival radius.
        if (HatchEnabled)
        {
            if (PlayerToStationDistance < 0.5f)
            {
                GMS.EndGame("You have sucessfully reached the Military Station.\nYou get 10 minutes of doing something you can't remember doing afterwards.\nHowever, you will believe it was fun...", false, 5f);
            }
        }
        else
        {
            if (PlayerToStationDistance < ACT_2_LINE_Z)
            {
                HatchEnabled = true;
                Global.StationHatch.SetActive(true);
            }
        }
        //---------------
        //count down air supply
        Global.CurrentAir = Global.AIR_START - (Time.time - StartTime);
        AirSlider.value = Global.CurrentAir * AIR_FACTOR;
        if (Global.CurrentAir <= 0f)
        {
            GMS.EndGame("Your Air has run out.\nSay your prayers quickly.\nRIP...", false, 4f);
        }
        else
        {
            //count down power 
            DistanceTravelled += Vector3.Distance(LastPoint, Global.Player.transform.position);
            LastPoint = Global.Player.transform.position;
            Global.CurrentPower = Global.POWER_START - DistanceTravelled;
            PowerSlider.value = Global.CurrentPower * POWER_FACTOR;
            if (Global.CurrentPower <= 0f)
            {
                GMS.EndGame("Your Power is gone.\nYou will remain a statue at the bottom of the Sea.\nYour Air will run out shortly.\nRIP...", false, 4f);
            }
            else
            {
                //update distance slider
                DistanceSlider.value = PlayerToStationStart - PlayerToStationDistance;

                //update arrow: 
                Vector3 P = (Global.Station.transform.position - Global.Player.transform.position).normalized;
                // The signed angle about the vertical is positive when the station lies clockwise
                // (to the right) seen from above. It is negated for the UI z rotation, so a
                // station 90 degrees to the right gives z = -90 and turns the arrow clockwise.
                float angle = Vector3.SignedAngle(Global.Player.transform.forward, P, Vector3.up);
                Vector3 V = Arrow.transform.eulerAngles;
                V.z = -angle;
                Arrow.transform.eulerAngles = V;

                //-------------------
                UpdateActs();

                //------------display stuff----------
                SetLight(Sub, Display_Sub);
                SetLight(Animal_1, DisplayAnimal_1);
                SetLight(Animal_2, DisplayAnimal_2);
            }
        }
    }

    /// <summary>
    /// Hides the marker first, so it stays hidden when the object is null or inactive. Otherwise it
    /// moves the marker to the object's screen position, taken from the player camera if that is
    /// active and from the aim camera if not.
    /// </summary>
    private void SetLight(GameObject thing, GameObject lite)
    {
        lite.SetActive(false);
        if (thing != null)
        {
            if (thing.activeSelf)
            {
                if (PlayerCamera.gameObject.activeSelf)
                    lite.transform.position = PlayerCamera.WorldToScreenPoint(thing.transform.position);
                else if (AimCamera.gameObject.activeSelf)
                    lite.transform.position = AimCamera.WorldToScreenPoint(thing.transform.position);
                lite.SetActive(true);
            }
        }
    }

    // called from above
    private void ActsInitialize()
    {
        ActsToBePlaced = new List<strucActsToBePlaced>();

        // Integer Random.Range excludes its maximum, so easy difficulty gets 0 or 1 acts and other
        // difficulties get exactly 2.
        if (Global.EasyDifficulty)
            nActsToBePlaced = Random.Range(0, 2);
        else
            nActsToBePlaced = 2;

        if (nActsToBePlaced == 0) return;

        float Line1 = ACT_1_LINE_Z;
        float Line2 = ACT_2_LINE_Z;
        // Swaps the two lines at random, so with one act its line can be either z = -40 or z = 25.
        if (Global.GetRandomTrueFalse())
        {
            Line1 = ACT_2_LINE_Z;
            Line2 = ACT_1_LINE_Z;
        }

        MakeNewAct(Line1);
        if (nActsToBePlaced == 2)
            MakeNewAct(Line2);
    }

    //called from above
    private void MakeNewAct(float Z)
    {
        // Integer range 0 to 2, one value for each of the three act types.
        enumActType AType = (enumActType)Random.Range(0, NUMBER_ACT_TYPES);
        float X = Random.Range(MIN_X, MAX_X);
        ActsToBePlaced.Add(new strucActsToBePlaced(AType, new Vector3(X, 0, Z)));
    }

    // called from above
    private void UpdateActs()
    {
        if (nActsToBePlaced == 0) return;

        for (int i = 0; i < ActsToBePlaced.Count; i++)
        {
            // An act fires once the player's z passes its line. At most one act is spawned per
            // step, and the early return avoids stepping on after RemoveAt shifts the list.
            if (Global.Player.transform.position.z > ActsToBePlaced[i].Position.z)
            {
                CreateAct(i);
                ActsToBePlaced.RemoveAt(i);
                return;
            }
        }
    }

    // called from above
    private void CreateAct(int iActToBePlaced)
    {
        Quaternion rot = Quaternion.identity;
        AnimalScript AScr = null;

        // Stored in the field so AnimalShocked later knows whether Animal_2 belongs to the current
        // act.
        ActType = ActsToBePlaced[iActToBePlaced].ActType;

        // Spawns PLACE_DISTANCE units straight ahead; the yaw of +180 degrees below turns the
        // spawned object to face back toward the player.
        Vector3 P = Global.Player.transform.position + PLACE_DISTANCE * Global.Player.transform.forward;

        bool doLight = Global.GetRandomTrueFalse();

        if (ActType == enumActType.SUB)
        {
            rot = Quaternion.AngleAxis(Global.Player.transform.eulerAngles.y + 180f, Vector3.up);
            Sub = Instantiate(Sub_Prefab, P, rot);

            SubScript SScr = Sub.GetComponent<SubScript>();
            SScr.Initialize();
        }
        else
        {
            // Both animals of a two-animal act use the same prefab and the same doLight value.
            GameObject NewAnimal = AnimalPrefabs[Random.Range(0, AnimalPrefabs.Count)];
            rot = Quaternion.AngleAxis(Global.Player.transform.eulerAngles.y + 180f, Vector3.up);
            Animal_1 = Instantiate(NewAnimal, P, rot);

            AScr = Animal_1.GetComponent<AnimalScript>();
            AScr.Initialize(doLight);

            if (ActType == enumActType.TWO_ANIMALS)
            {
                // The second animal is placed 22 units out along the forward vector turned 30
                // degrees about the vertical. Its yaw is 210 = 180 + 30, so it also faces the
                // player.
                Quaternion R = Quaternion.AngleAxis(30f, Vector3.up);
                P = Global.Player.transform.position + (R * (PLACE_DISTANCE * Global.Player.transform.forward));
                rot = Quaternion.AngleAxis(Global.Player.transform.eulerAngles.y + 210f, Vector3.up);
                Animal_2 = Instantiate(NewAnimal, P, rot);

                AScr = Animal_2.GetComponent<AnimalScript>();
                AScr.Initialize(doLight);
            }
        }
    }

    /// <summary>
    /// Sets Animal_1 to flee, and Animal_2 as well only when the current act placed two animals.
    /// </summary>
    public void AnimalShocked()
    {
        AnimalScript AScr = Animal_1.GetComponent<AnimalScript>();
        AScr.State = AnimalScript.enumState.FLEE;
        if (ActType == enumActType.TWO_ANIMALS)
        {
            AScr = Animal_2.GetComponent<AnimalScript>();
            AScr.State = AnimalScript.enumState.FLEE;
        }
    }
}
