/*
 * Drives level setup, the cut scenes, the hero's health and pick-up calls, the traffic and two
 * effect scripts. It steps time, then reads what became active, which music source is playing and
 * which static events were raised. The constructor hooks each event to append a token to got, so a
 * whole test's event order is checked with one string. Many fields share one throwaway object
 * where only its presence matters.
 */
using System;
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Effects;
using Xunit;
using Hero = HeroControllerExtension;

public class LevelTests : GameTest
{
    /// <summary>
    /// Holds event tokens in firing order; most end with a space, but the objective text and "land"
    /// do not, so they close the expected strings.
    /// </summary>
    string got = "";

    /// <summary>
    /// GameTest's Dispose nulls the static delegate fields, so these subscriptions last for this
    /// test only.
    /// </summary>
    public LevelTests()
    {
        LevelHandler.SetLevelType += t => got += $"type{t} ";
        LevelHandler.SetPickUpPosition += p => got += p.name + " ";
        LevelHandler.SetEnemiesToKill += n => got += $"kill{n} ";
        LevelHandler.ShowWeaponary += () => got += "arms ";
        LevelHandler.SetStartPosition += s => got += s.name + " ";
        LevelHandler.SetLevelObjectiveText += s => got += s;
        HiestHandler.ShowLevelObjective += () => got += "hiest ";
        TriosLevelHandler.ShowLevelObjective += () => got += "trios ";
        TriosLevelHandler.OnExitPickingPosition += () => got += "exit ";
        TriosLevelHandler.SetPickUpPosition += p => got += p.name + " ";
        KidnapedSceneHandler.ShowLevelObjective += () => got += "kidnap ";
        PersonHitHandler.ShowLevelObjective += () => got += "hit ";
        petrolPumpBlastHandler.ShowLevelObjective += () => got += "pump ";
        // Normalized health is written as a percent, so 0.75 appears as 75.
        Hero.NormalizedHealthLeft += v => got += $"{v * 100} ";
        Hero.OnSetPosition += () => got += "pos ";
        Hero.HasPickedUpPerson += () => got += "picked ";
        Hero.SwitchPersons += () => got += "switch ";
        Hero.OnLandingEffect += () => got += "land";
    }

    // Level models 0..currentLevel; the last one set up.
    LevelHandler Levels(Action<LevelModel> setup) => Make<LevelHandler>("Levels", h =>
    {
        LevelModel m = null;
        // Every model is made inactive, so a check can see the handler switch on the one whose
        // index is currentLevel.
        for (int i = 0; i <= GameConstants.currentLevel; i++) m = Obj("L", false, h.transform).AddComponent<LevelModel>();
        setup(m);
    });

    [Fact]
    public void LevelSetupRunsOnTime()
    {
        GameConstants.currentLevel = 1;
        var h = Levels(m =>
        {
            m.startPosition = Obj("Start", parent: m.transform).transform;
            m.startPosition.position = Vector3.up;
            m.isDualLevel = true; m.pickingPosition = Obj("Pick").transform; m.criminalCount = 4; m.objectiveText = "Go";
        });
        Host.StepFor(7.1f);
        // By 7.1 s, the level type (3 for this dual level), the picking position, the kill count
        // and the weapons have gone out, and child 1, the model for level 1, is active; the start
        // position and the text have not.
        Assert.Equal(("type3 Pick kill4 arms ", true), (got, h.transform.GetChild(1).gameObject.activeSelf));
        Host.StepFor(2f);
        h.SetObjectiveText();
        // Two seconds later, and with SetObjectiveText called, the start position and then the
        // text follow.
        Assert.Equal("type3 Pick kill4 arms Start Go", got);
        // A StartPositionScript pointed at the Levels object puts its own object at the current
        // model's start, here Vector3.up.
        Assert.Equal(Vector3.up, Make<StartPositionScript>("H", s => s.Levels = h.gameObject).transform.position);
    }

    [Fact]
    public void LevelTypeCodesAndRobotsWar()
    {
        // Level 2 as a rescue level gives type 2 and its picking position; level 17, one past
        // TotalLevels, as a shooting level gives type 1, no picking position and the war-robots
        // log line.
        foreach (var (level, shoot) in new[] { (2, false), (17, true) })
        {
            GameConstants.currentLevel = level;
            Levels(m => { m.isShootingLevel = shoot; m.isRescueLevel = !shoot; m.pickingPosition = Obj("Pick").transform; });
            Host.StepFor(2.1f);
        }
        Assert.Equal("type2 Pick type1 ", got);
        Assert.Contains("PlayingWarRobots", Log);
    }

    [Fact]
    public void CutSceneChoicesByLevel()
    {
        var music = new[] { sound.cutScene6, sound.cutScene7, sound.cutScene8, sound.cutScene9 };
        // Returns the index of the first playing track among cutScene6 to cutScene9, or -1, and
        // stops them all so the next check starts silent.
        int Playing() { int i = Array.FindIndex(music, m => m.isPlaying); foreach (var m in music) m.Stop(); return i; }
        // Level to track: 3 and 11 use cutScene6, 7 and 8 use cutScene7, 5 uses cutScene8, and 10,
        // 12 and 13 use cutScene9; the heist and trios handlers must agree.
        foreach (var (level, track) in new[] { (3, 0), (8, 1), (5, 2), (10, 3), (7, 1), (11, 0), (12, 3), (13, 3) })
        {
            GameConstants.currentLevel = level;
            var officer = Obj().AddComponent<Animation>();
            GameObject dummies = Obj(), real = Obj("R", false);
            Make<HiestHandler>("H", x => { x.Dummy = Obj(); x.isDualLevel = true; x.OfficerToDie = officer; x.dummyOfficers = dummies; x.realOfficers = real; x.delayTime = 3; });
            Assert.Equal(track, Playing());
            Make<TriosLevelHandler>("T", x => { x.realCriminals = x.dummyCriminals = x.cutSceneCam = Obj(); x.delayTime = 99; });
            Assert.Equal(track, Playing());
            Host.StepFor(11.1f);
            // After 11.1 s the real officers are on at every level, the officer's animation plays
            // only below level 12, and the dummies stay on only at level 12.
            Assert.Equal((level < 12, level == 12, true), (officer.isPlaying, dummies.activeSelf, real.activeSelf));
        }
    }

    [Fact]
    public void CutScenesEndShowingTheObjective()
    {
        GameObject dummy = Obj(), crooks = Obj(), exp2 = Obj("E", false), gang = Obj(), crim = Obj();
        GameObject man = Obj(), walker = Obj(), car = Obj();
        var hiest = Make<HiestHandler>("H", x => { x.Dummy = dummy; x.realCriminals = crooks; x.exp_2 = exp2; x.delayTime = 3; });
        for (int i = 0; i < 2; i++) { var c = Obj(parent: gang.transform); c.AddComponent<Animation>(); c.AddComponent<splineMove>(); }
        var black = Obj().AddComponent<Image>();
        var trios = Make<TriosLevelHandler>("T", x =>
        {
            x.dummyCriminals = x.dummyCivilians = gang; x.cutSceneCam = x.pickingPosition1 = x.realCivilian = Obj();
            x.realCriminals = x.realCivilian2 = crim; x.pickingPosition2 = Obj("Pick2"); x.delayTime = 3;
            x.blackImage = black; x.fadeAmount = 0.5f; x.fadeDelay = 0.1f;
        });
        man.AddComponent<Animator>();
        Make<KidnapedSceneHandler>("K", x => { x.man = man; x.DummyMan = x.cutSceneCam = x.pickingSpot = Obj(); x.JokerCar = Obj().AddComponent<splineMove>(); x.JokerCar.gameObject.AddComponent<Animation>(); });
        walker.AddComponent<Animator>();
        walker.AddComponent<splineMove>();
        Make<PersonHitHandler>("P", x => { x.walkingPerson = walker; x.realInjuredPerson = x.pickingSpot = x.cutSceneCam = Obj(); x.wheelAnims = new Animation[0]; x.trafficCar = car; x.walkingDelay = x.hitDelay = 1; });
        var pump = Make<petrolPumpBlastHandler>("B", x => { x.explosionParticles = x.damagedCar = x.repairedCar = x.cutSceneCam = x.pickingSpot = x.exp_1 = x.bomber = Obj(); });
        var music = new[] { sound.cutScene1, sound.cutScene2, sound.cutScene4, sound.cutScene9 };
        Host.Step(0.05f);
        Assert.True(music.All(m => m.isPlaying) && !car.activeSelf);
        Host.StepFor(11.1f);
        Assert.True(music.All(m => !m.isPlaying) && crooks.activeSelf && !dummy.activeSelf && car.activeSelf);
        // These waypoint callbacks follow the cut scenes; after them the real criminals are shown
        // and cutScene2 plays again.
        hiest.LastWaypointEvent(); trios.ShowCriminals(); pump.last_waypoint_event();
        Assert.True(crim.activeSelf && sound.cutScene2.isPlaying);
        Host.StepFor(1.05f);
        Assert.Equal((true, false, 1f), (dummy.activeSelf, exp2.activeSelf, black.color.a)); // exp_1 is Dummy
        Host.StepFor(4f);
        Assert.True(exp2.activeSelf && !black.gameObject.activeSelf);
        // Objectives show in the order trios, pump, hit, kidnap, heist, and the string ends with
        // the trios exit, its second picking position and a second pump objective.
        Assert.Equal("trios pump hit kidnap hiest exit Pick2 pump ", got);
    }

    [Fact]
    public void HeroWithDoubleHealth()
    {
        // With doubleHealth saved, 50 damage on 100 health reports 0.75 left rather than 0.5.
        PlayerPrefs.SetInt("doubleHealth", 1);
        var anim = Obj().AddComponent<Animator>();
        anim.SetBool("PickUp", true);
        GameObject gun = Obj("G", false), fly = Obj("F", false);
        var carrying = new RuntimeAnimatorController();
        var hero = Make<Hero>("H", x =>
        {
            // miniGun and rocketLauncher share one object, so showing either of them passes the
            // check.
            x.healthLeft = x.totalHealth = 100; x.miniGun = x.rocketLauncher = gun; x.flyParticles = new[] { fly };
            var c = x.gameObject.AddComponent<HeroCtrl>();
            c.heroAnimator = anim; c.carryingPersonController = carrying;
        });
        hero.ApplyDamage(50);
        hero.pickupAnimHandler(); hero.ShowWeaponary(); hero.SetFlyParticles(true);
        hero.HasPickedUp(); hero.SwitchPersonInHand(); hero.HandleLandingEffect();
        // One of the first three calls raises OnSetPosition; each later call raises one event, in
        // call order.
        Assert.Equal("75 pos picked switch land", got);
        Assert.True(!anim.GetBool("PickUp") && anim.runtimeAnimatorController == carrying && gun.activeSelf && fly.activeSelf);
    }

    [Fact]
    public void HealthLimitsAndEndedLevelGuard()
    {
        var hero = Make<Hero>("H", x => x.healthLeft = x.totalHealth = 100);
        // Health is clamped: 500 damage on 100 gives 0, adding 25 gives 25, and adding 500 more
        // stops at 100; the later damage, taken after the level has failed or completed, raises
        // nothing.
        hero.ApplyDamage(500); hero.AddHealth(25); hero.AddHealth(500);
        GameConstants.levelFailed = true;
        hero.ApplyDamage(10);
        GameConstants.levelFailed = false; GameConstants.levelComplete = true;
        hero.ApplyDamage(10);
        Assert.Equal("0 25 100 ", got);
    }

    [Fact]
    public void CarWaitsWhileSomeoneIsInItsTrigger()
    {
        var car = Make<TrafficController>("Car", x =>
        {
            x.car = x.gameObject.AddComponent<splineMove>();
            x.car.waypoints = new[] { Obj().transform };
            x.wheelAnims = new[] { x.gameObject.AddComponent<Animation>() };
            x.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            x.gameObject.AddComponent<Rigidbody>();
        });
        car.transform.position = Vector3.back * 10;
        car.car.StartMove();
        car.wheelAnims[0].Play();
        var other = Obj(tag: "Enemy");
        // Both spheres have radius 0.5, so they touch at distance 1: the car, moving from z -10
        // toward the waypoint at the origin, stops at -8.
        other.AddComponent<SphereCollider>().transform.position = Vector3.back * 7;
        Host.StepFor(2f);
        Assert.Equal((-8.0, false), (Math.Round(car.transform.position.z), car.wheelAnims[0].isPlaying));
        other.tag = "Player";
        // Moved 9 up, the other object leaves the trigger, and a second later the car has reached
        // about -3 with its wheels turning again.
        other.transform.position = Vector3.up * 9;
        Host.StepFor(1f);
        Assert.Equal((-3.0, true), (Math.Round(car.transform.position.z), car.wheelAnims[0].isPlaying));
    }

    [Fact]
    public void TrafficClearedPerLevel()
    {
        // Each string gives cars 0 to 5 and then the two civilians, where 1 means still active
        // after about 5 s; level 1 switches nothing off.
        foreach (var (level, left) in new[] { (4, "11101111"), (0, "11000011"), (9, "11000011"), (6, "11000111"), (2, "00111111"), (16, "11011111"), (10, "11111100"), (1, "11111111") })
        {
            GameConstants.currentLevel = level;
            var all = Enumerable.Range(0, 8).Select(i => Obj()).ToArray();
            Make<TrafficHandler>("T", x => { x.trafficCars = all[..6]; x.civilians = all[6..]; });
            string State() => string.Concat(all.Select(o => o.activeSelf ? 1 : 0));
            Host.StepFor(4.9f);
            // Just before 5 s no car has been switched off; the civilians are not checked yet.
            Assert.StartsWith("111111", State());
            Host.StepFor(0.2f);
            Assert.Equal(left, State());
        }
    }

    [Fact]
    public void EffectsSwingTheTrailAndScaleParticles()
    {
        var trail = Make<TrailEffectManager>("Trail", x => x.gameObject.AddComponent<TrailRenderer>().time = 0.12f).GetComponent<TrailRenderer>();
        ParticleSystem ps = null;
        Make<ParticleSystemMultiplier>("Fx", x => { x.multiplier = 3; ps = x.gameObject.AddComponent<ParticleSystem>(); });
        var seen = "";
        for (int i = 0; i < 5; i++) { Host.Step(0.1f); seen += Math.Round(trail.time * 100) + " "; }
        // Starting from 0.12, the trail time after each 0.1 s step, times 100, reads 7, 7, 12, 12,
        // 7, so it flips between 0.07 and 0.12 every 0.2 s.
        Assert.Equal("7 7 12 12 7 ", seen);
        Assert.Equal((3f, 15f, 10f, true), (ps.startSize, ps.startSpeed, ps.startLifetime, ps.isPlaying));
    }
}
