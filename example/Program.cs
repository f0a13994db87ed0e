// The start: does Unity's part and no more. It makes the objects of the scenes the game loads, with the
// game's own scripts and their references, registers the scenes with the SceneManager stand-in, starts at
// the splash, steps frames, taps what a player taps (the public methods the buttons are wired to), and
// prints what the game logs and which sounds start and stop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Maps each AudioSource that Main adds to the SoundManager to the name of the field it fills,
    /// so Play can print a readable name.
    /// </summary>
    static readonly Dictionary<AudioSource, string> sounds = new Dictionary<AudioSource, string>();
    /// <summary>
    /// Holds the sources seen playing at the last check. Play prints a line only when a source's
    /// isPlaying differs from its membership here, then updates the set.
    /// </summary>
    static readonly HashSet<AudioSource> playing = new HashSet<AudioSource>();
    /// <summary>
    /// These are scripts caught while their scenes are built, so Main can tap the methods their
    /// buttons call. Each stays null until its scene's builder has run.
    /// </summary>
    static MainMenuHandler mainMenu;
    static LevelSelectionScript levelSelection;
    static LevelHandler levelHandler;
    static ObjectiveDialogueHandler objectiveDialogue;
    static LauncherMechanics_Handler launcher;
    static LevelEndHandler levelEnd;

    static void Main()
    {
        // Builders are registered before the first frame because Host looks a scene up by name
        // when it carries out a load at the end of a frame. A name with no builder leaves the new
        // scene empty.
        Host.RegisterScene("Loading", BuildLoading);
        Host.RegisterScene("GamePlay", BuildGamePlay);

        // Reflection gives every public AudioSource field its own new source on the same object.
        // The setup runs before Awake, so the fields are filled by the time Awake registers this
        // first instance and keeps it across loads.
        var soundManager = Make<SoundManager>("SoundManager", null, s =>
        {
            foreach (var field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
            {
                var source = s.gameObject.AddComponent<AudioSource>();
                field.SetValue(s, source);
                sounds[source] = field.Name;
            }
        });
        // The splash is given Loading as its next scene, and two seconds of frames follow. The tap
        // on Play needs them, since mainMenu is set only when BuildLoading runs.
        Make<SplashVideo>("Splash", null, s => s.sceneToLoad = "Loading");
        Play(2f);

        Tap("Play", mainMenu.PlayButtonClicked);
        Tap("level card 1", () => levelSelection.LevelCardClicked(1));
        // objectiveDialogue and launcher are set only by BuildGamePlay, so these fifteen seconds
        // must carry the game through the GamePlay load and up to the objective dialogue.
        Play(15f);

        Tap("OK on the objective dialogue", objectiveDialogue.OkButtonClicked);
        Play(1f);
        Tap("the rocket launcher", launcher.rocketLauncher_Clicked);
        Play(3f);
        Tap("Next", levelEnd.NextClicked);
        Console.WriteLine("Level now: " + GameConstants.currentLevel);
    }

    /// <summary>
    /// Host runs this after removing the previous scene's root objects that are not kept, so
    /// afterwards only the objects made here and the kept ones exist.
    /// </summary>
    static void BuildLoading()
    {
        Console.WriteLine("[scene] Loading");
        Make<LoadingHandler>("Loading", null, l =>
        {
            l.LoadingLayer = Obj("LoadingLayer", true, l.transform).AddComponent<Image>();
            l.alphaDecreaseAmount = 0.05f;
        });
        // The object is made inactive, so its LevelSelectionScript gets no Awake until something
        // activates the object. The main menu is given the object as levelSelection.
        var selectionObject = Obj("LevelSelection", false, null);
        levelSelection = Add<LevelSelectionScript>(selectionObject, s =>
        {
            s.levelCards = Obj("LevelCards", true, s.transform).transform;
            // The bound is inclusive, so with TotalLevels at 16 this makes 17 cards, Card0 to
            // Card16, each with an active Lock and LockText child.
            for (int i = 0; i <= GameConstants.TotalLevels; i++)
            {
                var card = Obj("Card" + i, true, s.levelCards);
                Obj("Lock", true, card.transform);
                Obj("LockText", true, card.transform);
            }
            s.unlockAllButton = Obj("UnlockAll", true, s.transform);
            s.robotSelection = Obj("RobotSelection", false, null);
            s.robotSelection.AddComponent<dummyLoading>();
            s.simpleLevels = Obj("SimpleLevels", true, s.transform);
            s.contractLevels = Obj("ContractLevels", false, s.transform);
            s.tickImage = Obj("Tick", false, s.transform);
        });
        mainMenu = Make<MainMenuHandler>("MainMenu", null, m =>
        {
            m.settingsDialogue = Obj("Settings", false, m.transform);
            m.rateUsDialogue = Obj("RateUs", false, m.transform);
            m.storeDialogue = Obj("Store", false, m.transform);
            m.levelSelection = selectionObject;
        });
    }

    static void BuildGamePlay()
    {
        Console.WriteLine("[scene] GamePlay");
        levelHandler = Make<LevelHandler>("Levels", null, h =>
        {
            // Add runs the setup at once, so the captured i still holds the loop's current value:
            // Level0 starts at (0, 2, 0) and Level1 at (0, 2, 5). Both level objects are inactive,
            // so their LevelModel scripts wait for activation before Awake.
            for (int i = 0; i <= 1; i++)
                Add<LevelModel>(Obj("Level" + i, false, h.transform), m =>
                {
                    m.startPosition = Obj("Start", true, m.transform).transform;
                    m.startPosition.position = new Vector3(0, 2, i * 5);
                    m.isShootingLevel = true;
                    m.criminalCount = 1;
                    m.objectiveText = "Stop the bank robbers before they get away.";
                });
        });
        Make<StartPositionScript>("Player", null, p => p.Levels = levelHandler.gameObject);
        Make<HiestHandler>("BankRobbery", null, h =>
        {
            h.Dummy = Obj("Dummy", false, h.transform);
            h.BusCamera = Obj("BusCamera", false, h.transform);
            h.cutSceneCam = Obj("CutSceneCamera", false, h.transform);
            h.realCriminals = Obj("Criminals", false, h.transform);
            h.delayTime = 3f;
        });
        // The dialogue starts inactive. The ShowLevelObjective handler below shows it, then has
        // the level handler push the text through SetLevelObjectiveText to the dialogue and to the
        // console.
        objectiveDialogue = Add<ObjectiveDialogueHandler>(Obj("ObjectiveDialogue", false, null),
            d => d.objectiveTextField = Obj("ObjectiveText", true, d.transform).AddComponent<Text>());
        HiestHandler.ShowLevelObjective += () =>
        {
            objectiveDialogue.gameObject.SetActive(true);
            levelHandler.SetObjectiveText();
        };
        LevelHandler.SetLevelObjectiveText += objectiveDialogue.SetObjectiveText;
        LevelHandler.SetLevelObjectiveText += text => Console.WriteLine("[objective] " + text);

        // The robber is tagged Enemy and stands at z 20, turned 180 degrees to face back along z
        // toward the launcher near the origin.
        var enemy = Obj("Robber", true, null, "Enemy");
        enemy.transform.position = new Vector3(0, 2, 20);
        enemy.transform.rotation = Quaternion.Euler(0, 180, 0);
        enemy.AddComponent<SphereCollider>().radius = 1f;
        enemy.AddComponent<AddForceEnemy>();
        // Index 7 becomes an inactive HitEffect, and indices 0 to 6 become active Part0 to Part6.
        for (int i = 0; i < 8; i++) Obj(i == 7 ? "HitEffect" : "Part" + i, i != 7, enemy.transform);
        // At z 18.9 the target sits 0.1 in front of the robber's radius-1 collider, whose near
        // surface is at z 19.
        Obj("Target", true, null, "Target").transform.position = new Vector3(0, 2, 18.9f);
        Obj("RocketDistraction", true, null, "RocketDistraction").transform.position = new Vector3(0, 30, 30);
        Obj("RocketLauncher", true, null, "Launcher").transform.position = new Vector3(0, -1, 0);
        // The rocket is built inactive, so HomingMissile_Launcher gets no Awake until the object
        // is activated. The launcher is given it as its rocket.
        var rocket = Obj("Rocket", false, null);
        Add<HomingMissile_Launcher>(rocket, m =>
        {
            m.velocity = 1.5f;
            m.explosion = Obj("Explosion", false, null);
            Obj("RocketBody", true, m.transform).AddComponent<MeshRenderer>();
            m.gameObject.AddComponent<AudioSource>();
            m.gameObject.AddComponent<Rigidbody>();
            m.gameObject.AddComponent<SphereCollider>().radius = 0.1f;
        });
        launcher = Make<LauncherMechanics_Handler>("LauncherMechanics", null, l =>
        {
            l.rocket = rocket;
            l.captain = Obj("Captain", true, null);
            l.rocketSpawn_Point = Obj("RocketSpawnPoint", true, l.transform);
            l.rocketSpawn_Point.transform.position = new Vector3(1, 3, 0);
        });
        HomingMissile_Launcher.RocketFired += (hit, missile) => Console.WriteLine("[rocket] hit " + hit.name + " at " + hit.transform.position);
        levelEnd = Make<LevelEndHandler>("LevelEnd", null, null);
    }

    /// <summary>
    /// Prints what is tapped, then calls the button's method directly, between frames.
    /// </summary>
    static void Tap(string what, Action button)
    {
        Console.WriteLine("> tap " + what);
        button();
    }

    // Steps frames of 0.05 s and prints each sound that starts or stops.
    static void Play(float seconds)
    {
        // Steps 0.05 s at a time until the float sum reaches seconds, so Play(2f) runs about 40
        // frames and Play(15f) about 300.
        for (float t = 0; t < seconds; t += 0.05f)
        {
            Host.Step(0.05f);
            foreach (var source in sounds.Keys.Where(s => s.isPlaying != playing.Contains(s)))
            {
                if (source.isPlaying) playing.Add(source); else playing.Remove(source);
                Console.WriteLine("[sound] " + sounds[source] + (source.isPlaying ? " on" : " off"));
            }
        }
    }

    /// <summary>
    /// The parent is set before SetActive so that activeInHierarchy, and any later wake, is judged
    /// under that parent.
    /// </summary>
    static GameObject Obj(string name, bool active, Transform parent, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    // A script on a kept object, its references set before Awake as the scene sets them.
    static T Add<T>(GameObject go, Action<T> setup) where T : MonoBehaviour, new()
    {
        // The object is switched off while the script is added, so AddComponent does not wake it.
        // Setup then fills the references, and switching the object back on sends Awake and
        // OnEnable. An object that arrived inactive stays inactive, and its scripts wake only when
        // it is activated later.
        bool active = go.activeSelf;
        go.SetActive(false);
        var script = go.AddComponent<T>();
        setup?.Invoke(script);
        go.SetActive(active);
        return script;
    }

    /// <summary>
    /// Makes a new active object under parent, then adds and sets up the script through Add.
    /// </summary>
    static T Make<T>(string name, Transform parent, Action<T> setup) where T : MonoBehaviour, new() =>
        Add(Obj(name, true, parent), setup);
}
