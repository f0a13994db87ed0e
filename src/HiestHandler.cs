/*
 * Runs a timed cutscene when the object is enabled, then hands control to the real gameplay
 * objects. References that were not assigned in the inspector are replaced with the Dummy object,
 * so the later SetActive calls always have a target. The coroutine switches between the bus camera
 * and the cutscene camera and briefly shows the robot dummy. It then swaps the dummy criminals for
 * the real ones, turns the level's cutscene music off and raises ShowLevelObjective. In dual
 * levels it also brings in the real officers. LastWaypointEvent separately starts a short timed
 * sequence of two explosions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HiestHandler : MonoBehaviour
{
    public GameObject exp_1;
    public GameObject exp_2;
    public GameObject bus;
    public GameObject waypoint_position;
    public float distance;
    public GameObject CaptainRobotDummy;
    public GameObject BusCamera;
    public GameObject DummyBusCrminals;
    public GameObject cutSceneCam;
    public GameObject dummyCriminals;
    public GameObject realCriminals;
    public float delayTime;
    public bool isDualLevel;
    public GameObject dummyOfficers;
    public GameObject realOfficers;

    public GameObject pickingPosition;

    public Animation OfficerToDie;

    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;

    public GameObject Dummy;

    /// <summary>
    /// The coroutine starts each time the component is enabled. OfficerToDie is not among the
    /// fallbacks, so it must be assigned for dual levels other than 12 and 13.
    /// </summary>
    void OnEnable()
    {
        if(exp_1 == null)
        {
            exp_1 = Dummy;
        }

        if (exp_2 == null)
        {
            exp_2 = Dummy;
        }

        if (bus == null)
        {
            bus = Dummy;
        }

        if (waypoint_position == null)
        {
            waypoint_position = Dummy;
        }

        if (CaptainRobotDummy == null)
        {
            CaptainRobotDummy = Dummy;
        }

        if (BusCamera == null)
        {
            BusCamera = Dummy;
        }

        if (DummyBusCrminals == null)
        {
            DummyBusCrminals = Dummy;
        }

        if (cutSceneCam == null)
        {
            cutSceneCam = Dummy;
        }

        if (dummyCriminals == null)
        {
            dummyCriminals = Dummy;
        }

        if (realCriminals == null)
        {
            realCriminals = Dummy;
        }

        if (dummyOfficers == null)
        {
            dummyOfficers = Dummy;
        }

        if (realOfficers == null)
        {
            realOfficers = Dummy;
        }

        if (pickingPosition == null)
        {
            pickingPosition = Dummy;
        }

        StartCoroutine(PoliceStationHandling());
    }

    /// <summary>
    /// The full sequence lasts delayTime plus 8 seconds. For example, with delayTime 5 the steps
    /// happen at 2.5 s (officer shot), 6.5 s (cutscene camera), 10.5 s (robot dummy) and 13 s (real
    /// criminals and objective).
    /// </summary>
    IEnumerator PoliceStationHandling()
    {
        SetSound(true);
        realCriminals.SetActive(false);
        dummyCriminals.SetActive(true);
        BusCamera.SetActive(true);
        yield return new WaitForSeconds(delayTime - 2.5f);
        // The officer's death animation plays only in dual levels, and is skipped on levels 12 and
        // 13.
        if(isDualLevel && GameConstants.currentLevel != 12 && GameConstants.currentLevel != 13)
        {
            OfficerToDie.Play("GotShot");
        }
        
        yield return new WaitForSeconds(4f);
        BusCamera.SetActive(false);
        cutSceneCam.SetActive(true);
        yield return new WaitForSeconds(4f);
        cutSceneCam.SetActive(false);
        CaptainRobotDummy.SetActive(true);
        // Real criminals are enabled only after the dummies are hidden, so both sets are never
        // visible at once.
        yield return new WaitForSeconds(2.5f);
        CaptainRobotDummy.SetActive(false);
        DummyBusCrminals.SetActive(false);
        dummyCriminals.SetActive(false);
        realCriminals.SetActive(true);
        SetSound(false);

        if(ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }

        // On level 12 the dummy officers stay active alongside the real ones; on other dual levels
        // the dummies are swapped out.
        if(isDualLevel)
        {
            if (GameConstants.currentLevel != 12)
            {
                dummyOfficers.SetActive(false);
            }
            realOfficers.SetActive(true);
        }
    }

    /// <summary>
    /// Chooses a cutscene track by level: levels 3 and 11 use track 6, levels 7 and 8 use track 7,
    /// level 5 uses track 8, and level 10 and every other level use track 9. The same track is
    /// switched on at the start of the sequence and off at the end.
    /// </summary>
    void SetSound(bool check)
    {
        if(GameConstants.currentLevel == 3)
        {
            SoundManager.instance.SetCutScene6(check);
        }
        else if (GameConstants.currentLevel == 8)
        {
            SoundManager.instance.SetCutScene7(check);
        }
        else if (GameConstants.currentLevel == 5)
        {
            SoundManager.instance.SetCutScene8(check);
        }
        else if (GameConstants.currentLevel == 10)
        {
            SoundManager.instance.SetCutScene9(check);
        }
        else if (GameConstants.currentLevel == 7)
        {
            SoundManager.instance.SetCutScene7(check);
        }
        else if (GameConstants.currentLevel == 11)
        {
            SoundManager.instance.SetCutScene6(check);
        }
        else
        {
            SoundManager.instance.SetCutScene9(check);
        }
    }

    public void ShowPickingPosition()
    {
        pickingPosition.SetActive(true);
    }

    public void LastWaypointEvent()
    {
        StartCoroutine(LastWayPoint());
    }

    /// <summary>
    /// Activates the two explosion objects one second apart: the first at 1 s and the second at 2 s
    /// after the event.
    /// </summary>
    IEnumerator LastWayPoint()
    {
      
        yield return new WaitForSeconds(1f);
        exp_1.SetActive(true);
        yield return new WaitForSeconds(1f);
        exp_2.SetActive(true);
    }
}
