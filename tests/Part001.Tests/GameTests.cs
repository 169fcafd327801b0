/*
 * Checks the first level through its UI. Each test rebuilds the static Driver world, loads
 * Scene001's menu, presses StartButton and runs 0.05 s so that the queued scene load lands, then
 * finds level objects by name. Tests press buttons with Driver.Click or send pointer down and up
 * with Driver.Pointer, advance time with Driver.Run or by one frame with Driver.Step, and read the
 * results off the player's MasksBehaviour, Rigidbody, Transform and Time.timeScale. Parallel runs
 * are turned off because all of this state is static and shared between tests.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>001_part's jobs, through its scenes as play builds them: the mask buttons call MaskUI, which fires the player's masks.</summary>
public class GameTests
{
    public GameTests()
    {
        Driver.Reset();
        Driver.LoadScene(Scene001.Register());
        Driver.Click(Driver.Find("StartButton"));
        Driver.Run(0.05f);
    }

    private static GameObject Get(string name) => Driver.Find(name);
    private static Transform Player => Get("Player").transform;
    private static MasksBehaviour Masks => Get("Player").GetComponent<MasksBehaviour>();
    private static Rigidbody Body => Get("Player").GetComponent<Rigidbody>();
    private static void Click(string name) => Driver.Click(Get(name));

    [Fact]
    public void MenuLoadsTheLevelPausesResumesAndQuits()
    {
        // This name shows that the load queued by the start button has run.
        Assert.Equal("SlidingSnowBoi (1)", SceneManager.GetActiveScene().name);
        Click("PauseButton");
        Assert.Equal(0f, Time.timeScale);
        Click("ResumeButton");
        Assert.Equal(1f, Time.timeScale);
        Get("Menu").GetComponent<MenuBehaviour>().QuitGame();
        Assert.True(Driver.QuitRequested);
    }

    [Fact]
    public void JumpKeepsHorizontalSpeedAndWaitsForItsCooldown()
    {
        Body.linearVelocity = new Vector3(2f, 0f, 1f);
        Click("JumpButton");
        // The jump sets only y to 10 and keeps x and z, so (2, 0, 1) becomes (2, 10, 1).
        Assert.Equal(new Vector3(2f, 10f, 1f), Body.linearVelocity);
        Body.linearVelocity = Vector3.zero;
        // 7.9 s is just inside the 8 s cooldown, so the next press leaves the zeroed velocity
        // alone; 0.2 s more crosses it.
        Driver.Run(7.9f);
        Click("JumpButton");
        Assert.Equal(Vector3.zero, Body.linearVelocity);
        Driver.Run(0.2f);
        Click("JumpButton");
        Assert.Equal(10f, Body.linearVelocity.y);
    }

    [Fact]
    public void SlowMaskSlowsTheGameForFiveScaledSeconds()
    {
        Click("SlowButton");
        // Five scaled seconds at scale 0.33 take about 5 / 0.33 ≈ 15.15 seconds of Run time, so
        // the game is still slow after 14.9 s and back to 1 after 15.2 s.
        Assert.Equal(0.33f, Time.timeScale);
        Assert.False(Masks.IsSlowMaskAvailable());
        Driver.Run(14.9f);
        Assert.Equal(0.33f, Time.timeScale);
        Driver.Run(0.3f);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void StealthLastsThirtyScaledSeconds()
    {
        Assert.False(Masks.isFurtif());
        Click("StealthButton");
        Assert.True(Masks.isFurtif());
        // At scale 1, 29.9 s is still inside the thirty seconds and 30.1 s is past them; the mask
        // is usable again as soon as stealth ends.
        Driver.Run(29.9f);
        Assert.True(Masks.isFurtif());
        Driver.Run(0.2f);
        Assert.False(Masks.isFurtif());
        Assert.True(Masks.IsFurtifMaskAvailable());
    }

    [Fact]
    public void TeleportChargesTowardTheTargetAndLandsHalfAUnitAboveTheVisual()
    {
        Player.position = new Vector3(1f, 0f, 0f);
        Driver.Pointer(Get("TeleportButton"), EventTriggerType.PointerDown);
        // Pressing puts the visual at the player. Half a second of holding pushes it 4 units along
        // +z, and the curve runs from the player to it, arching above 0.5 at its middle.
        Assert.Equal(Player.position, Get("TeleportVisual").transform.position);
        Assert.True(Get("Curve").GetComponent<LineRenderer>().enabled);
        Driver.Run(0.5f);
        Vector3 visual = Get("TeleportVisual").transform.position;
        Assert.Equal(new Vector3(1f, 0f, 4f), visual);
        LineRenderer curve = Get("Curve").GetComponent<LineRenderer>();
        Assert.Equal(new Vector3(1f, 0f, 0f), curve.GetPosition(0));
        Assert.Equal(visual, curve.GetPosition(curve.positionCount - 1));
        Assert.True(curve.GetPosition(curve.positionCount / 2).y > 0.5f);
        Driver.Pointer(Get("TeleportButton"), EventTriggerType.PointerUp);
        // Release lands at (1, 0.5, 4), half a unit above the visual. The second press and release
        // fall inside the cooldown, so the player stays there.
        Assert.Equal(visual + Vector3.up * 0.5f, Player.position);
        Assert.False(Masks.isTPAvailable());

        Driver.Pointer(Get("TeleportButton"), EventTriggerType.PointerDown);
        Driver.Run(0.5f);
        Driver.Pointer(Get("TeleportButton"), EventTriggerType.PointerUp);
        Assert.Equal(visual + Vector3.up * 0.5f, Player.position);
    }

    [Fact]
    public void TeleportWithoutPlayerTransformHasNoTarget()
    {
        // Set writes the field by name. With it null, the charge leaves the visual where it was
        // put, and release leaves the player at the origin.
        Driver.Set(Masks, "playerTransform", null);
        Get("TeleportVisual").transform.position = new Vector3(0f, 2f, 0f);
        Driver.Pointer(Get("TeleportButton"), EventTriggerType.PointerDown);
        Driver.Run(0.5f);
        Assert.Equal(new Vector3(0f, 2f, 0f), Get("TeleportVisual").transform.position);
        Driver.Pointer(Get("TeleportButton"), EventTriggerType.PointerUp);
        Assert.Equal(Vector3.zero, Player.position);
    }

    [Fact]
    public void AttackDestroysDestructiblesWithinItsRangeOnce()
    {
        // A zero cooldown lets the attack fire again at once, and Step runs one frame before each
        // check. The crate survives at distance 11 and dies at 9.
        Driver.Set(Masks, "cooldownMasqueAttack", 0f);
        GameObject crate = Get("Crate");
        crate.transform.position = new Vector3(0f, 0f, 11f);
        Click("AttackButton");
        Driver.Step();
        Assert.False(crate.GetComponent<DestructibleObject>().isItDeadge());
        crate.transform.position = new Vector3(0f, 0f, 9f);
        Click("AttackButton");
        Driver.Step();
        Assert.True(crate.GetComponent<DestructibleObject>().isItDeadge());
        crate.GetComponent<DestructibleObject>().Respawn();
        Driver.Step();
        Assert.False(crate.GetComponent<DestructibleObject>().isItDeadge());

        // With a 4 s cooldown, 5 s of waiting makes the attack ready again; a crate at 10.5 still
        // survives, so the reach lies below 10.5.
        Driver.Set(Masks, "cooldownMasqueAttack", 4f);
        Driver.Run(5f);
        crate.transform.position = new Vector3(0f, 0f, 10.5f);
        Click("AttackButton");
        Driver.Step();
        Assert.False(crate.GetComponent<DestructibleObject>().isItDeadge());
    }

    [Fact]
    public void CooldownReadOutsCountDownAfterUse()
    {
        Click("JumpButton");
        Click("StealthButton");
        Click("AttackButton");
        Driver.Pointer(Get("TeleportButton"), EventTriggerType.PointerDown);
        Driver.Pointer(Get("TeleportButton"), EventTriggerType.PointerUp);
        // After 2 s the jump has 8 - 2 = 6 s left, and the teleport has 3 s left at ratio 0.6,
        // which is 3 / 5 of a 5 s cooldown. The attack is halfway through about 4 s. The checks
        // compare to one decimal place.
        Driver.Run(2f);
        Assert.False(Masks.IsMasqueSautAvailable());
        Assert.Equal(6f, Masks.GetMasqueDeSautCooldown(), 1);
        Assert.Equal(8f, Masks.getCDJumpTime());
        Assert.Equal(0.1f, Masks.GetFurtifMaskCooldownPercent(), 1);
        Assert.Equal(3f, Masks.getTPCD(), 1);
        Assert.Equal(0.6f, Masks.GetTeleportMaskCooldownRatio(), 1);
        Assert.Equal(0.5f, Masks.GetAttackMaskCDRatio(), 1);
        Assert.False(Masks.IsMasqueAttackAvailable());
        // A press during the cooldown leaves the ratio at 0.5. Another 2.1 s, 4.1 s in all, passes
        // the cooldown.
        Click("AttackButton");
        Assert.Equal(0.5f, Masks.GetAttackMaskCDRatio(), 1);
        Driver.Run(2.1f);
        Assert.True(Masks.IsMasqueAttackAvailable());
        Assert.Equal(0.2f, Masks.GetFurtifMaskCooldownPercent(), 1);
    }

    [Fact]
    public void DeathQuitsTheGame()
    {
        // A player respawn is checked only for the quit request it makes.
        Get("Player").GetComponent<PlayerBehaviour>().Respawn();
        Assert.True(Driver.QuitRequested);
    }

    [Fact]
    public void DestructibleHidesItsActivePartsAndShowsThemOnRespawn()
    {
        DestructibleObject crate = Get("Crate").GetComponent<DestructibleObject>();
        crate.DestroyObject();
        Assert.True(crate.isItDeadge());
        Assert.False(Get("CrateLid").GetComponent<MeshRenderer>().enabled);
        Assert.False(Get("CrateLid").GetComponent<BoxCollider>().enabled);
        crate.Respawn();
        Assert.False(crate.isItDeadge());
        Assert.True(Get("Crate").GetComponent<BoxCollider>().enabled);

        // Once the lid is inactive, it is no longer among the parts that DestroyObject hides, so
        // its renderer stays enabled.
        Get("CrateLid").SetActive(false);
        crate.DestroyObject();
        Assert.True(Get("CrateLid").GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void TurretResetClearsItsShot()
    {
        Tourelle turret = Get("Turret").GetComponent<Tourelle>();
        // shotted is set directly, so only resetTir's clearing of it is checked.
        turret.shotted = true;
        turret.resetTir();
        Assert.False(turret.shotted);
    }
}
