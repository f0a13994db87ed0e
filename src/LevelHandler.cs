/*
 * Sets up the current level from its LevelModel child and announces it through static events on a
 * fixed timeline. OnEnable reads GameConstants.currentLevel, logs the start and copies the model's
 * flags. After 2 seconds the level type, pick-up point and enemy count are sent. After 7 seconds
 * the weapons are shown and the level object is activated, and 2 seconds later the start position
 * is sent. The objective text is sent only when SetObjectiveText is called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LevelHandler : MonoBehaviour {

	public delegate void LevelType(int type);
	public static event LevelType SetLevelType;

	public delegate void LevelObjectiveText(string text);
	public static event LevelObjectiveText SetLevelObjectiveText;

	public delegate void RobotWeapons();
	public static event RobotWeapons ShowWeaponary;

	public delegate void StartPosition(Transform startPoint);
	public static event StartPosition SetStartPosition;

	public delegate void PickingUpPosition(Transform pickPoint);
	public static event PickingUpPosition SetPickUpPosition;

	public delegate void EnemiesToKill(int enemyToKill);
	public static event EnemiesToKill SetEnemiesToKill;

	public LevelModel levelModel;

	public LevelModel robotBattleLevelModel;

	private int currentLevel;

	private bool isShootingLevel;

	private bool isRescueLevel;

	private bool isDualLevel;

	private string objectiveText;

	private Transform startPosition;

	private Transform pickUpPosition;

	private int criminalsToKill;

	void OnEnable()
	{
		currentLevel = GameConstants.currentLevel;
        if (currentLevel > GameConstants.TotalLevels)
        {
            Debug.Log("PlayingWarRobots");

            ConsoliPELDERIXUtills.logScreen(ConsoliAds.Instance.productName + " Robots War Level Started. ");
        }
        
        else
        {
            ConsoliPELDERIXUtills.logScreen(ConsoliAds.Instance.productName + "Level " + currentLevel + " Started.");
        }

        // The child index equals the level number, so a child must exist at that index for every
        // level number that reaches here, including those above TotalLevels.
        levelModel = transform.GetChild (currentLevel).GetComponent<LevelModel>();
        startPosition = levelModel.startPosition;
        
        isShootingLevel = levelModel.isShootingLevel;

        isRescueLevel = levelModel.isRescueLevel;

		isDualLevel = levelModel.isDualLevel;

        objectiveText = levelModel.objectiveText;

        StartCoroutine(AddDelay());
        StartCoroutine(StartGamePlay());
    }

    IEnumerator StartGamePlay()
    {
        yield return new WaitForSeconds(7f);
        StartCoroutine(SetGame());
    }

    IEnumerator AddDelay()
    {
        yield return new WaitForSeconds(2f);
        if (SetLevelType != null)
        {
            // The flags are checked in turn, so a model with more than one set raises SetLevelType
            // more than once; e.g. shooting plus dual sends 1, then 3.
            if (isShootingLevel)
            {
                SetLevelType(1);
            }
            if (isRescueLevel)
            {
                SetLevelType(2);
            }
            if (isDualLevel)
            {
                SetLevelType(3);
            }

        }

		// Levels above TotalLevels skip sending the pick-up point and enemy count.
		if (GameConstants.currentLevel <= GameConstants.TotalLevels) {
			SetPickingPosition ();
		}
        

    }

	void SetPickingPosition()
	{
		// Rescue is checked first: a rescue level sends only its pick-up point, a dual level sends
		// both the point and criminalCount, and a shooting level sends only the count.
		if (isRescueLevel) {
			pickUpPosition = levelModel.pickingPosition;
            if (SetPickUpPosition != null)
            {
                SetPickUpPosition(pickUpPosition);
            }
            
        
        }
        else if (isShootingLevel || isDualLevel) {
            
			criminalsToKill = levelModel.criminalCount;
			if (isDualLevel) {
				pickUpPosition = levelModel.pickingPosition;
                if (SetPickUpPosition != null)
                {
                    SetPickUpPosition(pickUpPosition);
                }
            }

			if (SetEnemiesToKill != null) {
				SetEnemiesToKill (criminalsToKill);
			}
		}
	}

    IEnumerator SetGame()
    {
        yield return new WaitForSeconds(0f);
        if (isShootingLevel || isDualLevel)
        {
            if (ShowWeaponary != null)
            {
                ShowWeaponary();
            }
        }

        // The model is fetched again from the same child index before it is activated.
        levelModel = transform.GetChild(currentLevel).GetComponent<LevelModel>();
        levelModel.gameObject.SetActive(true);
        StartCoroutine("spawn");
    }

    public void SetObjectiveText()
	{
		if (SetLevelObjectiveText != null) {
			SetLevelObjectiveText (objectiveText);
		}
	}

	void SpawnAtStartPosition()
	{
		if (SetStartPosition != null) {
			SetStartPosition (startPosition);
		}

	}

    IEnumerator spawn()
    {
        yield return new WaitForSeconds(2f);
        SpawnAtStartPosition();
    }
}
