/*
 * Drives the 002_part scene through the static Driver and checks the menu, each mask, respawn and
 * destructible timing against simulated time. Each test gets a freshly loaded scene from the
 * constructor. It acts through button clicks, pointer events or direct calls, moves the clock with
 * Driver.Run or Driver.Step, and asserts on player components that are looked up by name on every
 * access. The Driver and Time.timeScale are shared by the whole process, so the assembly attribute
 * turns off parallel runs. Without it, one test's scene and clock could change another's.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>002_part's jobs, through its scene as play builds it: the mask buttons call MaskUI, which fires the player's masks.</summary>
public class GameTests
{
    /// <summary>
    /// Reset, then load, then one Step: every test starts from a new scene whose start-up code has
    /// had one frame. All cooldowns are measured from that start, which is what WaitUntilReady and
    /// the read-out test rely on.
    /// </summary>
    public GameTests()
    {
        Driver.Reset();
        Driver.LoadScene(Scene002.Register());
        Driver.Step();
    }

    /// <summary>
    /// These helpers fetch objects again on every use instead of caching them, so a test never
    /// holds a reference across a scene reload such as the one that follows Die.
    /// </summary>
    private static GameObject Get(string name) => Driver.Find(name);
    private static Transform Player => Get("Player").transform;
    private static MasksBehaviour Masks => Get("Player").GetComponent<MasksBehaviour>();
    private static Rigidbody Body => Get("Player").GetComponent<Rigidbody>();
    private static FirstPersonController Controller => Get("Player").GetComponent<FirstPersonController>();
    private static GameObject PowerBar => Get("PowerBar");
    private static void Click(string name) => Driver.Click(Get(name));

    /// <summary>Masks last used at 0 are ready once their first cooldown has passed.</summary>
    private static void WaitUntilReady() => Driver.Run(10.1f);

    [Fact]
    public void MenuHidesOnStartShowsOnPauseAndQuits()
    {
        Click("StartButton");
        Assert.False(Get("MenuUI").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Click("PauseButton");
        Assert.True(Get("MenuUI").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Click("ResumeButton");
        Assert.False(Get("MenuUI").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Get("Menu").GetComponent<MenuBehaviour>().QuitGame();
        Assert.True(Driver.QuitRequested);
    }

    [Fact]
    public void JumpImpulseFollowsJumpModAndCoolsDown()
    {
        // At time 0 the jump mask is still cooling down, so this click must leave the body at
        // rest.
        Click("JumpButton");
        Assert.Equal(Vector3.zero, Body.linearVelocity);
        WaitUntilReady();
        // For jumpMod 1 to 3 the expected upward speed is 3 times jumpMod. The fourth pass sets
        // jumpMod to 0 and still expects 9, the same as mod 3.
        float[] impulses = { 3f, 6f, 9f, 9f };
        for (int jumpMod = 1; jumpMod <= 4; jumpMod++)
        {
            Driver.Set(Masks, "jumpMod", jumpMod == 4 ? 0 : jumpMod);
            // Velocity is zeroed before each click so the assertion reads only the new impulse,
            // not what remains from the previous jump.
            Body.linearVelocity = Vector3.zero;
            Click("JumpButton");
            Assert.Equal(impulses[jumpMod - 1], Body.linearVelocity.y);
            Assert.False(Masks.IsMasqueSautAvailable());
            // 5.1 s outlasts the 5 s that getCDJumpTime reports, so the next loop pass finds the
            // mask ready again.
            Driver.Run(5.1f);
        }
    }

    [Fact]
    public void SlowMaskScalesWalkAndRunSpeeds()
    {
        WaitUntilReady();
        Click("SlowButton");
        Assert.Equal(2.5f, Controller.walkSpeed);
        Assert.Equal(4.5f, Controller.runSpeed);
        Assert.False(Masks.IsSlowMaskAvailable());
    }

    [Fact]
    public void StealthMarksEveryEnemyAndLastsItsDuration()
    {
        Assert.False(Masks.isFurtif());
        WaitUntilReady();
        Click("StealthButton");
        // Both enemy objects receive the flag. The test name's claim that every enemy is marked
        // rests on this pair.
        Assert.True(Get("Enemy").GetComponent<EnnemiBehaviour>().isFurtif);
        Assert.True(Get("HiddenEnemy").GetComponent<EnnemiBehaviour>().isFurtif);
        Assert.True(Masks.isFurtif());
        Driver.Run(5.1f);
        Assert.False(Masks.isFurtif());
    }

    [Fact]
    public void TeleportPowerSwingsOnTheBarAndLaunchesTowardTheTarget()
    {
        WaitUntilReady();
        // Teleport reacts to PointerDown and PointerUp rather than a click. Holding shows the
        // power bar and starts the cooldown at once.
        Driver.Pointer(Get("TeleportButton"), EventTriggerType.PointerDown);
        Assert.True(PowerBar.activeSelf);
        Assert.False(Masks.isTPAvailable());
        Driver.Run(1f);
        // The bar reads about 10 after 1 s, about 12.5 after 2.5 s and about 7.5 after 4.5 s, so
        // it rises and then swings back. The 0.2 tolerance absorbs frame stepping.
        Assert.Equal(10f, PowerBar.GetComponent<Slider>().value, 0.2f);
        Driver.Run(1.5f);
        Assert.Equal(12.5f, PowerBar.GetComponent<Slider>().value, 0.2f);
        Driver.Run(2f);
        Assert.Equal(7.5f, PowerBar.GetComponent<Slider>().value, 0.2f);
        Driver.Pointer(Get("TeleportButton"), EventTriggerType.PointerUp);
        Assert.False(PowerBar.activeSelf);
        // On release the launch goes along +z at roughly the last bar value, 7.5, with no x part.
        // This is a 3-decimal check that the direction stays straight ahead.
        Assert.Equal(0f, Body.linearVelocity.x, 3);
        Assert.Equal(7.5f, Body.linearVelocity.z, 0.2f);
    }

    [Fact]
    public void TeleportDuringCooldownStartsNothingAndCancelHidesTheBar()
    {
        // During the first cooldown, pressing shows no bar and releasing applies no velocity. Once
        // ready, cancelTP hides a bar that is showing, without any release.
        Driver.Pointer(Get("TeleportButton"), EventTriggerType.PointerDown);
        Assert.False(PowerBar.activeSelf);
        Driver.Pointer(Get("TeleportButton"), EventTriggerType.PointerUp);
        Assert.Equal(Vector3.zero, Body.linearVelocity);
        WaitUntilReady();
        Driver.Pointer(Get("TeleportButton"), EventTriggerType.PointerDown);
        Masks.cancelTP();
        Assert.False(PowerBar.activeSelf);
    }

    [Fact]
    public void AttackGivesNineShots()
    {
        WaitUntilReady();
        Click("AttackButton");
        Assert.Equal(9, Get("Player").GetComponent<PlayerBehaviour>().nbShoot);
        Assert.False(Masks.IsMasqueAttackAvailable());
    }

    [Fact]
    public void CooldownReadOutsCountFromLastUse()
    {
        // Two seconds after use at 0, the jump has 5 − 2 = 3 s left. The teleport ratio is elapsed
        // over its 6 s cooldown, 2/6. The int argument here is a decimal rounding precision, not a
        // tolerance.
        Driver.Run(2f);
        Assert.Equal(3f, Masks.GetMasqueDeSautCooldown(), 1);
        Assert.Equal(5f, Masks.getCDJumpTime());
        Assert.Equal(0.2f, Masks.GetFurtifMaskCooldownPercent(), 1);
        Assert.Equal(6f, Masks.getTPCD());
        Assert.Equal(2f / 6f, Masks.GetTeleportMaskCooldownRatio(), 1);
        Assert.Equal(0.4f, Masks.GetAttackMaskCDRatio(), 1);
        // At 6.1 s the jump is ready, slow reports 0 remaining, and the teleport ratio reads
        // exactly 1 instead of 6.1/6.
        Driver.Run(4.1f);
        Assert.True(Masks.IsMasqueSautAvailable());
        Assert.Equal(0f, Masks.GetMasqueDeSlowCooldown());
        Assert.Equal(1f, Masks.GetTeleportMaskCooldownRatio());
    }

    [Fact]
    public void PlayerRespawnsAtItsPointsAndDeathReloadsTheScene()
    {
        PlayerBehaviour player = Get("Player").GetComponent<PlayerBehaviour>();
        // Respawn sets (0,0,−5) and disables RespawnPoint's collider. That collider comes back
        // only through the scene reload after Die, which the last assertion checks.
        player.Respawn();
        Assert.Equal(new Vector3(0f, 0f, -5f), Player.position);
        Assert.False(Get("RespawnPoint").GetComponent<BoxCollider>().enabled);
        Assert.True(Get("Player").GetComponent<CharacterController>().enabled);
        player.RespawnPlus();
        Assert.Equal(new Vector3(0f, 0f, 20f), Player.position);

        // Die reloads after a delay of between 0.45 and 0.55 s. At 0.45 s the player is still at z
        // 20. At 0.55 s the new scene has it at the origin.
        player.Die();
        Driver.Run(0.45f);
        Assert.Equal(new Vector3(0f, 0f, 20f), Player.position);
        Driver.Run(0.1f);
        Assert.Equal(Vector3.zero, Player.position);
        Assert.True(Get("RespawnPoint").GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void DestructibleComesBackAfterItsWait()
    {
        DestructibleObject crate = Get("Crate").GetComponent<DestructibleObject>();
        // A destroyed crate returns on its own after about 3 s. Calling Respawn while it is dead
        // does not bring it back sooner: it is still dead at 2.9 s and alive by 3.1 s.
        crate.Respawn();
        crate.DestroyObject();
        Assert.True(crate.isItDeadge());
        Driver.Run(3.1f);
        Assert.False(crate.isItDeadge());
        crate.DestroyObject();
        crate.Respawn();
        Driver.Run(2.9f);
        Assert.True(crate.isItDeadge());
        Driver.Run(0.2f);
        Assert.False(crate.isItDeadge());
    }

    [Fact]
    public void TurretResetClearsItsShot()
    {
        Tourelle turret = Get("Turret").GetComponent<Tourelle>();
        turret.shotted = true;
        turret.resetTir();
        Assert.False(turret.shotted);
    }
}
