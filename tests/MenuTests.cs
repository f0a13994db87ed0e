/*
 * Checks the splash, loading, main menu, store, level selection and in-game dialogues by calling
 * their button methods and stepping time. Each test then reads back the screens shown, the click
 * and music sources, the scene name, PlayerPrefs and the printed lines. The helpers fill every
 * GameObject field of a screen with a new object and render its state as a short string, so one
 * assertion covers a whole screen.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Counts the occurrences of text in everything printed: n matches split the log into n + 1
    /// pieces.
    /// </summary>
    int Count(string text) => Log.Split(text).Length - 1;

    /// <summary>
    /// Reports whether the click sound is playing and stops it, so the next check needs a fresh
    /// click.
    /// </summary>
    bool Clicked()
    {
        bool played = sound.buttonClickSound.isPlaying;
        sound.buttonClickSound.Stop();
        return played;
    }

    // T with new objects, on or off, in all its GameObject fields.
    static T With<T>(bool active, Action<T> setup = null) where T : MonoBehaviour, new() => Make<T>(typeof(T).Name, t =>
    {
        foreach (var f in typeof(T).GetFields().Where(f => f.FieldType == typeof(GameObject))) f.SetValue(t, Obj(active: active));
        setup?.Invoke(t);
    });

    // Lock overlays (children 0, 1) start on for even cards, off for odd ones.
    static LevelSelectionScript Selection(int cards)
    {
        var levelCards = Obj().transform;
        for (int i = 0; i < cards; i++)
        {
            var card = Obj(parent: levelCards).transform;
            Obj("", i % 2 == 0, card);
            Obj("", i % 2 == 0, card);
        }
        return With<LevelSelectionScript>(false, s =>
        {
            s.levelCards = levelCards;
            s.unlockAllButton = Obj();
            s.simpleLevels = Obj();
        });
    }

    /// <summary>
    /// Gives two letters per card, card 0 first, with L for an active lock overlay; three cards
    /// give six letters.
    /// </summary>
    static string Locks(LevelSelectionScript s) => string.Concat(Enumerable.Range(0, s.levelCards.childCount * 2)
        .Select(i => s.levelCards.GetChild(i / 2).GetChild(i % 2).gameObject.activeSelf ? "L" : "-"));

    static StoreHandler Store() => With<StoreHandler>(true);

    static readonly string[] Flags = { "removeAds", "doubleTime", "doubleStamina", "doubleHealth" };

    // Store buttons shown (1), then the saved flags.
    static string State(StoreHandler s) => string.Concat(new[] { s.removeAdsButton, s.doubleTimeButton, s.doubleTimeButtonLevelFail,
        s.doubleStaminaButton, s.doubleHealthButton, s.doubleHealthButtonLevelFail }.Select(b => b.activeSelf ? 1 : 0))
        + "/" + string.Concat(Flags.Select(k => PlayerPrefs.GetInt(k, 0)));

    // Rate-us shown (1) on each of n launches.
    string Launches(int n) => string.Concat(Enumerable.Range(0, n).Select(_ =>
    {
        // Each launch is a new main menu, and one frame is stepped before its rate-us dialogue is
        // read.
        var menu = With<MainMenuHandler>(false);
        Host.Step(0.1f);
        return menu.rateUsDialogue.activeSelf ? 1 : 0;
    }));

    [Fact]
    public void SplashPlaysTheMovieThenLoadsItsScene()
    {
        Make<SplashVideo>(setup: s => s.sceneToLoad = "Loading");
        Host.Step(0.1f);
        Assert.Contains("Playing movie PELDERIX.mp4", Log);
        Assert.Equal("Loading", Scene);
    }

    [Fact]
    public void LoadingFadesOutAndGamePlayLoadsAfterASecond()
    {
        var layer = Obj().AddComponent<Image>();
        Make<LoadingHandler>(setup: l => { l.LoadingLayer = layer; l.alphaDecreaseAmount = 0.25f; });
        Make<dummyLoading>();
        Host.Step(0.05f);
        // One 0.05 s frame takes 0.25 off the layer's alpha (1 to 0.75), and the following 0.9 s
        // bring it to 0.
        Assert.Equal(0.75f, layer.color.a);
        Host.StepFor(0.9f);
        Assert.Equal(0f, layer.color.a);
        // GamePlay loads only once about a second has passed: not at 0.95 s, but by 1.05 s.
        Assert.NotEqual("GamePlay", Scene);
        Host.StepFor(0.1f);
        Assert.Equal("GamePlay", Scene);
    }

    [Fact]
    public void MainMenuPlaysMusicAndButtonsClickAndOpenTheirScreens()
    {
        var menu = With<MainMenuHandler>(false);
        Host.Step(0.1f);
        Assert.True(sound.mainMenuMusic.isPlaying);
        // MoreGames, AboutUs and Testing's button need only the click, so their target is the menu
        // itself, which must stay on.
        foreach (var (press, opens) in new (Action, GameObject)[] { (menu.StoreClicked, menu.storeDialogue),
            (menu.SettingsClicked, menu.settingsDialogue), (menu.MoreGames, menu.gameObject),
            (menu.AboutUsClicked, menu.gameObject), (menu.gameObject.AddComponent<Testing>().ButtonClicked, menu.gameObject) })
        {
            press();
            Assert.True(Clicked() && opens.activeSelf);
        }
        Assert.Contains("Opening URL " + ConsoliAds.Instance.MoreFunURL(), Log);
        menu.PlayButtonClicked();
        // Play hides the menu, shows level selection and swaps the main-menu music for the
        // selection music.
        Assert.True(Clicked() && menu.levelSelection.activeSelf && !menu.gameObject.activeSelf);
        Assert.False(sound.mainMenuMusic.isPlaying);
        Assert.True(sound.selectionScreenMusic.isPlaying);
    }

    [Fact]
    public void RateUsShowsOnEveryThirdLaunchUntilRated()
    {
        // Rate-us shows on launches 3 and 6; once RateUs is saved, launches 7 to 9 show nothing,
        // though 9 is again a multiple of three.
        Assert.Equal("001001", Launches(6));
        PlayerPrefs.SetInt("RateUs", 1);
        Assert.Equal("000", Launches(3));
    }

    [Fact]
    public void EscapeShowsTheExitAdAtMostOnceASecond()
    {
        With<MainMenuHandler>(false);
        // With Escape held, the exit ad prints once within 1.05 s and again 0.05 s later, so
        // repeats come at least a second apart.
        Host.HoldKey(KeyCode.Escape, true);
        Host.StepFor(1.05f);
        Assert.Equal(1, Count("exit ad"));
        Host.Step(0.05f);
        Assert.Equal(2, Count("exit ad"));
    }

    [Fact]
    public void UnlockedCardOpensItsLevelAndPanelsSwitch()
    {
        // The flag starts set, so the card click can be seen clearing it.
        GameConstants.isWatchVideoLevel = true;
        var s = Selection(0);
        // The contracts button shows its tick while held, then clears it on release and switches
        // to the contract levels.
        s.ContractsButtonDown();
        Assert.True(s.tickImage.activeSelf);
        s.ContractsButtonUp();
        Assert.True(s.contractLevels.activeSelf && !s.simpleLevels.activeSelf && !s.tickImage.activeSelf);
        s.BackToSimpleLevelsPressed();
        Assert.True(s.simpleLevels.activeSelf && !s.contractLevels.activeSelf);
        // Card 1 opens because the first run has unlocked level 1.
        s.LevelCardClicked(1);
        Assert.True(Clicked() && s.robotSelection.activeSelf && !s.gameObject.activeSelf);
        Assert.Equal(1, GameConstants.currentLevel);
        Assert.False(GameConstants.isWatchVideoLevel);
    }

    [Fact]
    public void FirstRunUnlocksLevelOneAndCardsUpToProgressLoseLocks()
    {
        // The overlays start as LL--LL--; with one level unlocked, cards 0 and 1 lose them, and
        // with two, card 2 does too, so card i stays locked only when i is above the count.
        Assert.Equal("----LLLL", Locks(Selection(4)));
        Assert.Equal(1, PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked));
        PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, 2);
        Assert.Equal("------LL", Locks(Selection(4)));
    }

    [Fact]
    public void LockedCardOpensNothingButAboveTotalLevelsAlwaysOpens()
    {
        var s = Selection(0);
        // Level 2 is locked on a first run, so this click changes nothing; 17, one past
        // TotalLevels, opens at once.
        s.LevelCardClicked(2);
        Assert.True(s.gameObject.activeSelf && !s.robotSelection.activeSelf);
        Assert.Equal(0, GameConstants.currentLevel);
        s.LevelCardClicked(GameConstants.TotalLevels + 1);
        Assert.True(s.robotSelection.activeSelf);
        Assert.Equal(17, GameConstants.currentLevel);
    }

    [Fact]
    public void WatchVideoLevelOpensAfterTheVideoAndNextGoesToMainMenu()
    {
        var s = Selection(0);
        s.watchVideoToPlay(5);
        Assert.Contains("rewarded video", Log);
        s.startWatchVideoLevel();
        Assert.True(GameConstants.isWatchVideoLevel && s.robotSelection.activeSelf && !s.gameObject.activeSelf);
        Assert.Equal(5, GameConstants.currentLevel);
        // On a video level, Next goes back to the main menu and clears the play, selection and
        // video flags.
        Make<LevelEndHandler>().NextClicked();
        Assert.True(GameConstants.takeToMm);
        Assert.False(GameConstants.PlayLevel || GameConstants.TakeToSs || GameConstants.isWatchVideoLevel);
    }

    [Fact]
    public void APurchaseAnsweredUnpaidUnlocksAndHidesNothing()
    {
        var store = Store();
        var s = Selection(3);
        // Without paid answers, the item and unlock-all each print one not-paid line and change
        // nothing; cards 0 and 1 stay open from the first run.
        store.InAppClicked("double_health");
        s.unloackAllButtonClicked();
        Assert.Equal(2, Count(": not paid"));
        Assert.Equal("111111/0000", State(store));
        Assert.True(s.unlockAllButton.activeSelf);
        Assert.Equal("----LL", Locks(s));
    }

    [Fact]
    public void PaidPurchasesApplyFlagsHideButtonsAndLog()
    {
        PELDERIXInAppPurchases.answersPaid = true;
        var store = Store();
        var s = Selection(3);
        // Each item hides its own buttons and saves its flag; double time and double health also
        // hide their level-fail twins, and the gold pack changes neither.
        foreach (var (item, state) in new[] { ("gold_pack", "111111/0000"), ("remove_ads", "011111/1000"),
            ("double_time", "000111/1100"), ("double_stamina", "000011/1110"), ("double_health", "000000/1111") })
        {
            store.InAppClicked(item);
            Assert.Equal(state, State(store));
        }
        Assert.Contains("gold_pack: paid", Log);
        // Unlock all sets the count to 16, hides its button and opens all three cards.
        s.unloackAllButtonClicked();
        Assert.Equal(GameConstants.TotalLevels, PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked));
        Assert.False(s.unlockAllButton.activeSelf);
        Assert.Equal("------", Locks(s));
        Assert.Equal(10, Count(" Purchased")); // 5 items: analytics line + game's own
    }

    [Fact]
    public void BoughtItemsAreHiddenWhenTheirScreenOpens()
    {
        foreach (var key in Flags) PlayerPrefs.SetInt(key, 1);
        // Opened with all four flags saved, the store hides the remove-ads, double-time,
        // double-stamina and double-health buttons but leaves both level-fail buttons shown.
        Assert.Equal("001001/1111", State(Store()));
        PlayerPrefs.SetInt(MyPlayerPrefs.isFirstTime, 1);
        PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, GameConstants.TotalLevels);
        // With isFirstTime set and all 16 levels unlocked, the selection screen opens with its
        // unlock-all button hidden.
        Assert.False(Selection(0).unlockAllButton.activeSelf);
    }

    [Fact]
    public void StoreAndSelectionBackLoadLoading()
    {
        int loads = 0;
        // The callback counts loads of Loading, and each back press is followed by a step so its
        // load can happen.
        Host.RegisterScene("Loading", () => loads++);
        Store().BackButtonClicked();
        Host.Step(0.1f);
        Selection(0).backButtonPressed();
        Host.Step(0.1f);
        Assert.Equal(2, loads);
    }

    [Fact]
    public void ObjectiveOkResumesTimeAndShowsTheControls()
    {
        GameObject shown = null;
        ObjectiveDialogueHandler.ShowControls += d => shown = d;
        var dialogue = Make<ObjectiveDialogueHandler>(setup: d => d.objectiveTextField = Obj().AddComponent<Text>());
        Host.Step(0.1f);
        Assert.True(sound.dialogueBoxSound.isPlaying);
        dialogue.SetObjectiveText("Rescue");
        Assert.Equal("Rescue", dialogue.objectiveTextField.text);
        Time.timeScale = 0f;
        dialogue.OkButtonClicked();
        // OK restarts time and hands its own dialogue object to the ShowControls listeners.
        Assert.True(Clicked() && Time.timeScale == 1f);
        Assert.Same(dialogue.gameObject, shown);
    }

    [Fact]
    public void PauseResumeHidesTheDialogueThenShowsControls()
    {
        GameObject shown = null;
        // The listener keeps the dialogue only if it is already off when the event fires, so the
        // Same check proves the dialogue is hidden before the controls are shown.
        PauseHandler.ShowGameControls += d => shown = d.activeSelf ? null : d;
        var pause = Make<PauseHandler>();
        Time.timeScale = 0f;
        pause.ResumeClicked();
        Assert.True(Clicked() && Time.timeScale == 1f);
        Assert.Same(pause.gameObject, shown);
    }
}
