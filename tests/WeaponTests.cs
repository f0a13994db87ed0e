/*
 * Tests for the rocket launcher, the homing missile, the minigun, the robot's animation moves and
 * the tutorial. Each test builds a small scene from bare objects and drives it through the same
 * public calls the UI buttons use. It then advances simulated time with Host.Step or Host.StepFor
 * and checks active flags, tags, animator parameters and recorded event values. The constructor
 * hooks two static events into the raised and shots lists, which later asserts read. The Launcher,
 * MiniGun and Robot helpers wire every field a component needs. MiniGun and Robot also keep
 * handles in fields so tests can inspect parts they don't return.
 */
using System.Collections.Generic;
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WeaponTests : GameTest
{
    /// <summary>
    /// Collects each SetRocketButton value. The tutorial test also appends false for
    /// DisableJoyStick and true for LevelCompleteHandler, so order matters in its final assert.
    /// </summary>
    readonly List<bool> raised = [];
    /// <summary>
    /// Collects each GunBulletsFired payload; the minigun tests compare its count.
    /// </summary>
    readonly List<GameObject> shots = [];
    GameObject aim;
    MeshRenderer barrel;
    ParticleSystem tracer;
    Animator moves;

    /// <summary>
    /// xUnit creates a new instance for each test, so every test starts with its own Launcher,
    /// RocketDistraction and Target objects and its own empty lists.
    /// </summary>
    public WeaponTests()
    {
        Obj(tag: "Launcher");
        Obj(tag: "RocketDistraction");
        Obj(tag: "Target").transform.position = new Vector3(0, 0, 10);
        LauncherMechanics_Handler.SetRocketButton += raised.Add;
        MiniGun_FireScript_Handler.GunBulletsFired += shots.Add;
    }

    /// <summary>
    /// Index 0 is used for the first rocket a test spawns and index 1 for the second.
    /// </summary>
    static HomingMissile_Launcher Rocket(int i) => GameObject.FindGameObjectsWithTag("Rocket")[i].GetComponent<HomingMissile_Launcher>();

    /// <summary>
    /// Builds the rocket template with the collider, rigidbody, audio and child Body renderer that
    /// the hit test inspects. It also sets an explosion tagged Boom and a spawn point at z = -1,
    /// which the first test expects as the launch position.
    /// </summary>
    static LauncherMechanics_Handler Launcher(float velocity = 0)
    {
        var r = Obj("Rocket", false, tag: "Rocket");
        r.AddComponent<SphereCollider>().gameObject.AddComponent<Rigidbody>();
        r.AddComponent<AudioSource>();
        Obj("Body", parent: r.transform).AddComponent<MeshRenderer>();
        var m = r.AddComponent<HomingMissile_Launcher>();
        m.velocity = velocity;
        m.explosion = Obj("Boom", false, tag: "Boom");
        var l = Make<LauncherMechanics_Handler>();
        l.rocket = r;
        (l.rocketSpawn_Point = Obj()).transform.position = new Vector3(0, 0, -1);
        l.captain = Obj();
        return l;
    }

    /// <summary>
    /// The aim object is tagged Enemy and sits at z = 9 with a collider, so it is what the gun sees
    /// until a test retags it as Wall.
    /// </summary>
    MiniGun_FireScript_Handler MiniGun()
    {
        var g = Make<MiniGun_FireScript_Handler>();
        g.startPosition = g.transform;
        (aim = Obj(parent: g.transform, tag: "Enemy")).AddComponent<SphereCollider>().transform.position = new Vector3(0, 0, 9);
        g.miniGun_FrontSideRotator = Obj();
        (barrel = Obj(parent: g.miniGun_FrontSideRotator.transform).AddComponent<MeshRenderer>()).enabled = false;
        // One object serves as shell spawn point, gun object and tracer holder.
        g.emptyShellSpawn_location = g.gun_object = g.bulletTracer = Obj();
        g.gun_object.AddComponent<Animation>();
        var emission = (tracer = g.bulletTracer.AddComponent<ParticleSystem>()).emission;
        // Emission starts disabled so asserts can detect the tracer turning on when the target
        // locks.
        emission.enabled = false;
        g.emptyshells = Obj("Shell", false, tag: "Shell");
        g.scanner = Obj("Scan", false);
        g.targetLocked = Obj("Lock", false);
        g.redCrossHair = Obj("Red", false);
        g.greenCrossHair = Obj();
        g.cam = Make<ShakeCamera>();
        g.barrelRotationSpeed = 360;
        // Every caller starts with the fire button held and the firing effect clicked. Tests that
        // need the button released must call fireButton_State(false) themselves.
        g.fireButton_State(true);
        g.FiringEffectClick();
        return g;
    }

    /// <summary>
    /// The controller holds one clip of length 2, which sets the 2-second move timing the robot
    /// tests step across.
    /// </summary>
    ZeeAnimatorHandler Robot() => Make<ZeeAnimatorHandler>("Robot", z =>
    {
        moves = z._playerAnimator = z.gameObject.AddComponent<Animator>();
        moves.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = [new AnimationClip { length = 2 }] };
        // Particle index 1 (Fx) starts inactive; a move switches it on and it switches off again
        // when the move ends.
        z._particles = [Obj().transform, Obj("Fx", false).transform];
        z._controls = [];
        z._shieldText = z.gameObject.AddComponent<Text>();
        z.launcherHandler = Launcher();
        z.shield = Obj();
    });

    /// <summary>
    /// Clicking the launcher lowers the button and plays the sound, but no rocket exists until the
    /// next step. That rocket appears at the spawn point (0,0,-1). FireBall_Clicked with the
    /// captain at (5,0,7) spawns at (6,1,7), an offset of (1,1,0) from the captain.
    /// </summary>
    [Fact] public void LauncherFiresNextFrameFireBallByCaptain()
    {
        var l = Launcher();
        l.rocketLauncher_Clicked();
        Assert.True(raised is [false] && sound.rocketFiredSound.isPlaying && GameObject.FindWithTag("Rocket") == null);
        Host.Step(0.05f);
        Assert.Equal(new Vector3(0, 0, -1), Rocket(0).transform.position);
        l.captain.transform.position = new Vector3(5, 0, 7);
        l.FireBall_Clicked();
        Assert.Equal(new Vector3(6, 1, 7), Rocket(1).transform.position);
    }

    /// <summary>
    /// The button is raised again between 9.9 s and 10 s after the click.
    /// </summary>
    [Fact] public void RocketButtonStaysOffForTenSeconds()
    {
        Launcher().rocketLauncher_Clicked();
        Host.StepFor(9.9f);
        Assert.Single(raised);
        Host.StepFor(0.1f);
        Assert.Equal(new[] { false, true }, raised);
    }

    [Fact] public void MissileHitsEnemyPushesBackAndExplodes()
    {
        var enemy = Obj("Enemy", tag: "Enemy");
        // Eight parts are created: children 0–6 active and child 7 inactive. The hit must activate
        // child 7.
        for (int i = 0; i < 8; i++) Obj("Part", i < 7, enemy.transform);
        enemy.AddComponent<AddForceEnemy>();
        enemy.AddComponent<SphereCollider>().transform.position = new Vector3(0, 0, 5);
        // A second enemy off to the side, at (2,0,0), checks that the missile reports the one it
        // actually struck.
        Obj(tag: "Enemy").transform.position = new Vector3(2, 0, 0);
        GameObject struck = null;
        HomingMissile_Launcher.RocketFired += (e, r) => struck = e;
        // The rocket moves at velocity 0.5 and reaches the enemy at z = 5 within 0.7 s. The hit
        // hides the Body child, plays audio and spawns Boom. One second later the enemy has moved
        // back and the rocket is destroyed.
        Launcher(0.5f).rocketLauncher_Clicked();
        Host.StepFor(0.7f);
        var rocket = Rocket(0).gameObject;
        Assert.True(struck == enemy && enemy.transform.GetChild(7).gameObject.activeSelf && GameObject.FindWithTag("Boom") != null);
        Assert.True(rocket.GetComponent<AudioSource>().isPlaying && !rocket.transform.GetChild(0).gameObject.activeSelf);
        Host.StepFor(1f);
        Assert.True(enemy.transform.position.z < 5 && rocket == null);
    }

    /// <summary>
    /// With no enemies the missile targets the RocketDistraction object.
    /// </summary>
    [Fact] public void MissileAimsNearLauncherElseDistraction()
    {
        var l = Launcher();
        l.rocketLauncher_Clicked();
        Host.StepFor(0.1f);
        Assert.Same(GameObject.FindWithTag("RocketDistraction"), Rocket(0).closestTarget);
        Obj(tag: "Enemy").transform.position = new Vector3(-5, 0, 2);
        var near = Obj(tag: "Enemy");
        near.transform.position = new Vector3(3, 0, 0);
        // The captain at (-6,-1,0) makes the fireball spawn at (-5,0,0). That spawn is 2 units
        // from the enemy at (-5,0,2) but 8 from the one at (3,0,0). Measured from the Launcher
        // object at the origin, however, the distances are about 5.39 and 3. The
        // nearer-to-launcher enemy, near, is expected.
        l.captain.transform.position = new Vector3(-6, -1, 0);
        l.FireBall_Clicked();
        Host.StepFor(3.9f);
        Assert.Same(near, Rocket(1).closestTarget);
        // Crossing the 4-second mark leaves only one rocket tagged Rocket.
        Host.StepFor(0.1f);
        Assert.Single(GameObject.FindGameObjectsWithTag("Rocket"));
    }

    [Fact] public void MiniGunScansLocksAndFires()
    {
        var g = MiniGun();
        Assert.True(g.cam.isShakeRunning && sound.miniGunFiredSound.isPlaying);
        // After 0.75 s of continuous aim the gun has locked and is firing, with 2 shells spawned
        // and 5 bullets reported.
        Host.StepFor(0.75f);
        Assert.True(g.targetLocked.activeSelf && g.redCrossHair.activeSelf && tracer.emission.enabled && barrel.enabled);
        Assert.Equal(1f, (barrel.transform.parent.rotation * new Vector3(1, 0, 0)).y, 3);
        Assert.True(GameObject.FindGameObjectsWithTag("Shell").Length == 2 && shots.Count == 5);
        g.FiringEffectUnClick();
        Host.StepFor(1f);
        // One second after release the shake and sound have stopped and the camera is back at the
        // origin.
        Assert.False(g.cam.isShakeRunning || sound.miniGunFiredSound.isPlaying || g.cam.transform.position.sqrMagnitude > 0);
    }

    [Fact] public void MiniGunScansThenLocksResetsAimedAway()
    {
        var g = MiniGun();
        Host.StepFor(0.3f);
        // A single frame aimed at a Wall restarts the scan. So 0.5 s more on the enemy, 0.85 s in
        // total, is still not enough to lock.
        aim.tag = "Wall";
        Host.Step(0.05f);
        aim.tag = "Enemy";
        Host.StepFor(0.5f);
        Assert.False(g.targetLocked.activeSelf || g.redCrossHair.activeSelf || shots.Count > 0);
        Host.StepFor(0.1f);
        // Once locked, aiming away drops the lock, shows the green crosshair and stops sound,
        // tracer and barrel. Aiming back brings the scanner up again.
        aim.tag = "Wall";
        Host.Step(0.05f);
        Assert.True(g.greenCrossHair.activeSelf && !g.redCrossHair.activeSelf && !g.targetLocked.activeSelf);
        Assert.False(sound.miniGunFiredSound.isPlaying || tracer.emission.enabled || barrel.enabled);
        aim.tag = "Enemy";
        Host.Step(0.05f);
        Assert.True(g.scanner.activeSelf);
    }

    [Fact] public void MiniGunShellsFollowTheFireButtonWhileLocked()
    {
        var g = MiniGun();
        // With the button released, no shells appear even while locked. Each held 0.5 s then adds
        // at least 3 shells, and the count keeps growing after a pause.
        g.fireButton_State(false);
        Host.StepFor(0.75f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Shell"));
        g.fireButton_State(true);
        Host.StepFor(0.5f);
        var shells = GameObject.FindGameObjectsWithTag("Shell").Length;
        Assert.True(shells >= 3);
        g.fireButton_State(false);
        Host.StepFor(0.3f);
        g.fireButton_State(true);
        Host.StepFor(0.5f);
        Assert.True(GameObject.FindGameObjectsWithTag("Shell").Length >= shells + 3);
    }

    [Fact] public void ShieldThrowFiresRocketThenIdles()
    {
        // The shield count is read from PlayerPrefs and shown as the text "3".
        PlayerPrefs.SetInt("AvailableShields", 3);
        var z = Robot();
        Assert.Equal("3", z._shieldText.text);
        Make<GpUiManager>().RobotAnimButtonClicked("Shield_Throw");
        Assert.True(moves.GetBool("Shield_Throw") && !z.shield.activeSelf);
        // The throw fires a rocket through launcherHandler by 0.75 s. The shield returns by 1.95
        // s, and between 1.95 s and 2.05 s (the clip length 2) the animator switches to
        // shouldGoIdle.
        Host.StepFor(0.75f);
        Assert.NotNull(Rocket(0));
        Host.StepFor(1.2f);
        Assert.True(z.shield.activeSelf && !moves.GetBool("shouldGoIdle"));
        Host.StepFor(0.1f);
        Assert.True(moves.GetBool("shouldGoIdle") && !moves.GetBool("Shield_Throw"));
    }

    [Fact] public void OneMoveAtATimeWithItsParticles()
    {
        var z = Robot();
        var ui = Make<GpUiManager>();
        ui.RobotAnimButtonClicked("sit_anim");
        // A second move requested while sit_anim runs is ignored. After 2.05 s the move's
        // particles are off and a new move is accepted.
        ui.RobotAnimButtonClicked("Shield_Throw");
        Assert.True(z._particles[1].gameObject.activeSelf && !moves.GetBool("Shield_Throw"));
        Host.StepFor(2.05f);
        Assert.False(z._particles[1].gameObject.activeSelf);
        ui.RobotAnimButtonClicked("Shield_Throw");
        Assert.True(moves.GetBool("Shield_Throw"));
    }

    [Fact] public void TutorialRunsToLevelComplete()
    {
        TutorialHandler.DisableJoyStick += () => raised.Add(false);
        TutorialHandler.LevelCompleteHandler += () => raised.Add(true);
        var player = Obj("Player", tag: "Player");
        player.AddComponent<SphereCollider>().gameObject.AddComponent<Rigidbody>();
        var t = Make<TutorialHandler>();
        // Each tutorial text is its own index as a string, so text asserts read the current step
        // number.
        t.tutorialTexts = "0 1 2 3 4 5 6".Split(' ');
        (t.joyStickButton = Obj("Stick", false)).AddComponent<SimpleJoystick>().direction = Vector3.up;
        t.FlyButton = Obj("Fly", false);
        // All touch-detail and pointer fields share one object, because these asserts only follow
        // text, joystick and events.
        t.touchDetails = [t.tutorialHeading = t.pointerToFly = t.playerPoint = t.mapData = t.secondPosition = Obj()];
        t.tutorialTextField = Obj().AddComponent<Text>();
        t.blackImage = Obj().AddComponent<Image>();
        t.StartPosition = t.myPlayer = player.transform;
        t.fadeAmount = 1;
        // Walk points sit at x = 20 and x = 40; only the one at 40 completes the level.
        for (int x = 20; x <= 40; x += 20)
        {
            var w = Make<TutorialWalkPoint>("Walk", p => { p.tutorialHandler = t; p.isLevelComplete = x == 40; });
            w.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            w.transform.position = new Vector3(x, 0, 0);
        }
        Host.StepFor(2f);
        Assert.True(t.joyStickButton.activeSelf);
        // Reaching the first point raises DisableJoyStick once and zeroes the joystick's vertical
        // direction.
        player.transform.position = new Vector3(20, 0, 0);
        Host.Step(0.05f);
        Assert.True(raised.Count == 1 && t.joyStickButton.GetComponent<SimpleJoystick>().direction.y == 0);
        Host.StepFor(8f);
        Assert.Equal("2", t.tutorialTextField.text);
        t.FlyButtonClicked();
        Assert.Equal("3", t.tutorialTextField.text);
        player.transform.position = new Vector3(40, 0, 0);
        Host.Step(0.05f);
        t.FlyButtonClicked();
        // Level completion fires between 3.9 s and 4.1 s after the second fly click. By then
        // DisableJoyStick has fired twice.
        Host.StepFor(3.9f);
        Assert.Equal(2, raised.Count);
        Host.StepFor(0.2f);
        Assert.Equal(new[] { false, false, true }, raised);
    }

    [Fact] public void EnablerStopsCarHidesWhenDone()
    {
        var car = Obj("Car", tag: "PlayerCar");
        var body = car.AddComponent<Rigidbody>();
        Obj("Wheel", parent: car.transform).AddComponent<SphereCollider>();
        var anim = Obj().AddComponent<Animator>();
        anim.enabled = false;
        var e = Make<Tutorial_Show_Enabler>();
        e.car = car;
        e.transformButton = anim.gameObject;
        // The enabler's trigger overlaps the car's wheel collider at the origin. After one step
        // the car body is kinematic and the transform button's animator is enabled.
        e.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        Host.Step(0.05f);
        Assert.True(body.isKinematic && anim.enabled);
        // Once Tutorial_Done is set, a newly made enabler deactivates its own object on the next
        // step.
        PlayerPrefs.SetInt("Tutorial_Done", 1);
        var hidden = Make<Tutorial_Show_Enabler>();
        Host.Step(0.05f);
        Assert.False(hidden.gameObject.activeSelf);
    }
}
