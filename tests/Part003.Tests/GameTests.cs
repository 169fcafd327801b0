/*
 * Drives the 003_part side-scroller scene through the static Driver using keys 1 to 5 and Escape,
 * UI buttons, pointer events and simulated time. Position changes push the player into triggers by
 * x. The constructor rebuilds the scene and steps once. The menu holds timeScale at 0 until Start
 * is clicked, so every test that needs motion or cooldowns calls StartRun first. Assertions read
 * the player's Rigidbody2D, SpriteRenderer and MasksBehaviour, along with named scene objects and
 * spawned clones such as "Portal(Clone)". Parallel runs are off because the Driver and
 * Time.timeScale are shared.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>003_part's jobs, through its scene as play builds it.</summary>
public class GameTests
{
    public GameTests()
    {
        Driver.Reset();
        Driver.LoadScene(Scene003.Register());
        Driver.Step();
    }

    private static GameObject Get(string name) => Driver.Find(name);
    private static Transform Player => Get("Player").transform;
    private static MasksBehaviour Masks => Get("Player").GetComponent<MasksBehaviour>();
    private static Vector2 Velocity => Get("Player").GetComponent<Rigidbody2D>().linearVelocity;
    private static Color PlayerColour => Get("Player").GetComponent<SpriteRenderer>().color;
    private static string Text(string name) => Get(name).GetComponent<TextMeshProUGUI>().text;

    /// <summary>
    /// Press and release each get their own frame, so code that polls key-down and code that polls
    /// key-up each see exactly one edge.
    /// </summary>
    private static void Key(KeyCode key)
    {
        Driver.Press(key);
        Driver.Step();
        Driver.Release(key);
        Driver.Step();
    }

    /// <summary>
    /// The extra Step runs one frame at the restored timeScale so objects react to the start before
    /// the test asserts.
    /// </summary>
    private static void StartRun()
    {
        Driver.Click(Get("StartButton"));
        Driver.Step();
    }

    /// <summary>
    /// The player is placed directly at x and then given 0.05 s, letting physics and triggers react
    /// to the new spot. Tests use this to reach hazards without waiting for the scroll.
    /// </summary>
    private static void MovePlayer(float x)
    {
        Player.position = new Vector3(x, 0f, 0f);
        Driver.Run(0.05f);
    }

    [Fact]
    public void MenuFreezesTimeUntilStartThenEscapePausesAndResumes()
    {
        Assert.True(Get("MenuPanel").activeSelf);
        Assert.False(Get("GameUI").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // Before the first start the button says COURIR! and Escape changes nothing. Once the run
        // is paused mid-way, the button says REPRENDRE.
        Assert.Equal("COURIR!", Text("StartText"));
        Key(KeyCode.Escape);
        Assert.True(Get("MenuPanel").activeSelf);
        Assert.Equal(0f, Time.timeScale);

        StartRun();
        Assert.False(Get("MenuPanel").activeSelf);
        Assert.True(Get("GameUI").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Key(KeyCode.Escape);
        Assert.True(Get("MenuPanel").activeSelf);
        Assert.Equal("REPRENDRE", Text("StartText"));
        Assert.Equal(0f, Time.timeScale);
        Key(KeyCode.Escape);
        Assert.False(Get("MenuPanel").activeSelf);
        Assert.Equal(1f, Time.timeScale);

        // Pausing again shows the menu so the quit button can be clicked.
        Key(KeyCode.Escape);
        Driver.Click(Get("QuitButton"));
        Assert.True(Driver.QuitRequested);
    }

    [Fact]
    public void PlayerRunsRightAtScrollSpeed()
    {
        StartRun();
        float x = Player.position.x;
        Driver.Run(1f);
        // The run speed is 5 units per second. After 1 s, x has gained about 5, checked to one
        // decimal, and y stays at 0.
        Assert.Equal(5f, Velocity.x, 3);
        Assert.Equal(x + 5f, Player.position.x, 1);
        Assert.Equal(0f, Player.position.y, 3);
    }

    [Fact]
    public void JumpMaskSetsVerticalSpeedThenCoolsDown()
    {
        StartRun();
        Key(KeyCode.Alpha1);
        // The jump sets vertical speed to exactly 10 rather than adding to it, and a visual shows
        // for under 0.5 s.
        Assert.Equal(10f, Velocity.y);
        Assert.True(Get("JumpVisual").activeSelf);
        Assert.False(Masks.IsMasqueSautAvailable());
        Driver.Run(0.5f);
        Assert.False(Get("JumpVisual").activeSelf);

        // With y reset to 0, pressing during the cooldown changes nothing. 0.5 + 2.5 = 3 s after
        // the first jump, the mask fires again.
        Get("Player").GetComponent<Rigidbody2D>().linearVelocity = new Vector2(5f, 0f);
        Key(KeyCode.Alpha1);
        Assert.Equal(0f, Velocity.y);
        Driver.Run(2.5f);
        Key(KeyCode.Alpha1);
        Assert.Equal(10f, Velocity.y);
    }

    [Fact]
    public void SlowMaskSlowsTheRunForTwoSeconds()
    {
        StartRun();
        Key(KeyCode.Alpha2);
        Driver.Run(0.1f);
        // The slow mask multiplies the run speed by 0.33, giving 1.65. Full speed and the hidden
        // visual return by 2.1 s, and the mask is ready again by 4.1 s after use.
        Assert.Equal(5f * 0.33f, Velocity.x, 3);
        Assert.True(Get("SlowVisual").activeSelf);
        Assert.False(Masks.IsSlowMaskAvailable());
        Driver.Run(2f);
        Assert.Equal(5f, Velocity.x, 3);
        Assert.False(Get("SlowVisual").activeSelf);
        Driver.Run(2f);
        Assert.True(Masks.IsSlowMaskAvailable());
    }

    [Fact]
    public void StealthMaskTurnsThePlayerYellowForTwoSeconds()
    {
        StartRun();
        Key(KeyCode.Alpha3);
        Assert.True(Masks.isFurtif());
        // Stealth tints the sprite yellow for 2 s and then restores white. Its cooldown outlasts
        // the effect: not ready at 2 s, ready by 5 s.
        Assert.Equal(Color.yellow, PlayerColour);
        Driver.Run(2f);
        Assert.False(Masks.isFurtif());
        Assert.Equal(Color.white, PlayerColour);
        Assert.False(Masks.IsFurtifMaskAvailable());
        Driver.Run(3f);
        Assert.True(Masks.IsFurtifMaskAvailable());
    }

    [Fact]
    public void TeleportMovesThePlayerToThePortalOnRelease()
    {
        StartRun();
        // Holding key 4 spawns a portal 4 units ahead of the player. Release moves the player onto
        // it, and the portal is destroyed one frame later.
        Driver.Press(KeyCode.Alpha4);
        Driver.Run(0.2f);
        GameObject portal = Get("Portal(Clone)");
        Assert.Equal(Player.position.x + 4f, portal.transform.position.x, 3);
        Driver.Release(KeyCode.Alpha4);
        Driver.Step();
        Assert.Equal(portal.transform.position.x, Player.position.x, 3);
        Driver.Step();
        Assert.Null(Get("Portal(Clone)"));
        Assert.False(Masks.isTPAvailable());
    }

    [Fact]
    public void TeleportPressedDuringCooldownStartsNothing()
    {
        StartRun();
        // The first tap uses the mask. Pressing again during the cooldown spawns no portal, and
        // the release just lets the run continue, adding one frame's 5/60 to x.
        Key(KeyCode.Alpha4);
        Driver.Press(KeyCode.Alpha4);
        Driver.Step();
        Assert.Null(Get("Portal(Clone)"));
        float x = Player.position.x;
        Driver.Release(KeyCode.Alpha4);
        Driver.Step();
        Assert.Equal(x + 5f / 60f, Player.position.x, 1);
    }

    [Fact]
    public void AttackTentacleStretchesShrinksAndDestroysWhatItTouches()
    {
        // At x 5 the crate and the enemy are within reach. The tentacle is a child of the player,
        // peaks at a localScale.x of 2, and is gone within 30 frames. The Enemy object is
        // destroyed, and the crate is only marked dead.
        StartRun();
        MovePlayer(5f);
        Key(KeyCode.Alpha5);
        Transform tentacle = Get("Tentacle(Clone)").transform;
        Assert.Equal(Player, tentacle.parent);
        float longest = 0f;
        for (int frame = 0; frame < 30 && Get("Tentacle(Clone)") != null; frame++)
        {
            longest = Mathf.Max(longest, tentacle.localScale.x);
            Driver.Step();
        }
        Assert.Equal(2f, longest, 3);
        Assert.Null(Get("Tentacle(Clone)"));
        Assert.True(Get("Crate").GetComponent<DestructibleObject>().isItDeadge());
        Assert.Null(Get("Enemy"));
        Assert.False(Masks.IsMasqueAttackAvailable());
        Driver.Run(4f);
        Assert.True(Masks.IsMasqueAttackAvailable());
    }

    [Fact]
    public void MaskButtonFiresOnPointerDownAndShowsItsCooldown()
    {
        StartRun();
        // Mask buttons fire on PointerDown. At 0.5 s after use, the button shows "2.5s" and its
        // overlay fills 2.5/3 of the 3 s cooldown. By 3.1 s the button is interactable again with
        // empty text and zero fill.
        Driver.Pointer(Get("JumpButton"), EventTriggerType.PointerDown);
        Assert.Equal(10f, Velocity.y);
        Driver.Run(0.5f);
        Assert.False(Get("JumpButton").GetComponent<Button>().interactable);
        Assert.Equal("2.5s", Text("JumpText"));
        Assert.Equal(2.5f / 3f, Get("JumpOverlay").GetComponent<Image>().fillAmount, 1);
        Driver.Run(2.6f);
        Assert.True(Get("JumpButton").GetComponent<Button>().interactable);
        Assert.Equal("", Text("JumpText"));
        Assert.Equal(0f, Get("JumpOverlay").GetComponent<Image>().fillAmount);

        // The teleport button's PointerDown and PointerUp act like holding and releasing key 4:
        // the player lands on the portal's x.
        Driver.Pointer(Get("TeleportButton"), EventTriggerType.PointerDown);
        float portalX = Get("Portal(Clone)").transform.position.x;
        Driver.Pointer(Get("TeleportButton"), EventTriggerType.PointerUp);
        Assert.Equal(portalX, Player.position.x, 3);
    }

    [Fact]
    public void HoverGrowsAndShakesButtonsAndExitPutsThemBack()
    {
        StartRun();
        GameObject jump = Get("JumpButton");
        // One Step after entering applies the 1.1 hover scale, the hover sprite and a shake
        // offset. Exiting restores scale, position and sprite at once. Menu buttons behave the
        // same way while paused at timeScale 0.
        Driver.Pointer(jump, EventTriggerType.PointerEnter);
        Driver.Step();
        Assert.Equal(1.1f, jump.transform.localScale.x, 3);
        Assert.Equal("JumpHover", jump.GetComponent<Image>().sprite.name);
        Assert.NotEqual(Vector3.zero, jump.transform.localPosition);
        Driver.Pointer(jump, EventTriggerType.PointerExit);
        Assert.Equal(Vector3.one, jump.transform.localScale);
        Assert.Equal(Vector3.zero, jump.transform.localPosition);
        Assert.Equal("Jump", jump.GetComponent<Image>().sprite.name);

        Key(KeyCode.Escape);
        GameObject start = Get("StartButton");
        Driver.Pointer(start, EventTriggerType.PointerEnter);
        Driver.Step();
        Assert.Equal(1.1f, start.transform.localScale.x, 3);
        Assert.NotEqual(Vector3.zero, start.transform.localPosition);
        Driver.Pointer(start, EventTriggerType.PointerExit);
        Assert.Equal(Vector3.one, start.transform.localScale);
        Assert.Equal(Vector3.zero, start.transform.localPosition);
    }

    [Fact]
    public void TurretFiresOnceUntilARespawnRearmsIt()
    {
        StartRun();
        Tourelle turret = Get("Turret").GetComponent<Tourelle>();
        // At x 8 the turret has not fired. By 9.5 it has fired once, set shotted and marked itself
        // dead, and it stays quiet afterwards. Die clears shotted, so re-entering range at x 10
        // adds a second shot.
        MovePlayer(8f);
        Assert.DoesNotContain(Driver.Objects, o => o.name == "Boulette(Clone)");
        MovePlayer(9.5f);
        Driver.Run(0.5f);
        Assert.Single(Driver.Objects, o => o.name == "Boulette(Clone)");
        Assert.True(turret.shotted);
        Assert.True(turret.GetComponent<DestructibleObject>().isItDeadge());
        Driver.Run(0.5f);
        Assert.Single(Driver.Objects, o => o.name == "Boulette(Clone)");

        Get("Player").GetComponent<PlayerBehaviour>().Die();
        Assert.False(turret.shotted);
        MovePlayer(10f);
        Assert.Equal(2, Driver.Objects.Count(o => o.name == "Boulette(Clone)"));
    }

    [Fact]
    public void DestructibleFadesOutOnceAndRespawnsUnlessItCannot()
    {
        StartRun();
        GameObject crate = Get("Crate");
        DestructibleObject destructible = crate.GetComponent<DestructibleObject>();
        // DestroyObject disables the collider at once and fades alpha: about half after 0.15 s,
        // with the renderer off by 0.35 s.
        destructible.DestroyObject();
        Assert.True(destructible.isItDeadge());
        Assert.False(crate.GetComponent<BoxCollider2D>().enabled);
        Driver.Run(0.15f);
        Assert.InRange(crate.GetComponent<SpriteRenderer>().color.a, 0.3f, 0.7f);
        Driver.Run(0.2f);
        Assert.False(crate.GetComponent<SpriteRenderer>().enabled);

        // Respawn ignores where the crate was moved and puts it back at (6,0,0) with full alpha,
        // the renderer on and the collider enabled.
        crate.transform.position = new Vector3(0f, 3f, 0f);
        destructible.Respawn();
        Assert.False(destructible.isItDeadge());
        Assert.Equal(new Vector3(6f, 0f, 0f), crate.transform.position);
        Assert.True(crate.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(1f, crate.GetComponent<SpriteRenderer>().color.a);
        Assert.True(crate.GetComponent<BoxCollider2D>().enabled);

        // A Respawn in the middle of a fade stops that fade: 0.3 s later the crate is still shown
        // at full alpha.
        destructible.DestroyObject();
        Driver.Run(0.1f);
        destructible.Respawn();
        Driver.Run(0.3f);
        Assert.True(crate.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(1f, crate.GetComponent<SpriteRenderer>().color.a);

        // With canRespawn false, Respawn leaves a destroyed object dead.
        Driver.Set(destructible, "canRespawn", false);
        destructible.DestroyObject();
        destructible.Respawn();
        Assert.True(destructible.isItDeadge());
    }

    [Fact]
    public void TrapKillsUnlessStealthAndDeathResetsTheLevel()
    {
        StartRun();
        // The crate is destroyed and hidden, and a teleport is held, so the death reset has
        // something to undo. Reaching x 22 kills the player, sending it back near the start,
        // restoring the crate and removing the pending portal.
        Get("Crate").GetComponent<DestructibleObject>().DestroyObject();
        Get("Crate").SetActive(false);
        Driver.Press(KeyCode.Alpha4);
        Driver.Step();
        MovePlayer(22f);
        Assert.True(Player.position.x < 1f);
        Assert.True(Get("Crate").activeSelf);
        Assert.False(Get("Crate").GetComponent<DestructibleObject>().isItDeadge());
        Assert.Null(Get("Portal(Clone)"));

        // With stealth active, the same trap at x 22 is passed and the player stays past 21.
        Key(KeyCode.Alpha3);
        MovePlayer(22f);
        Assert.True(Player.position.x > 21f);
    }

    [Fact]
    public void DeadZoneKillsEvenInStealth()
    {
        StartRun();
        // At x 40 the player dies even with stealth on, unlike at the trap.
        Key(KeyCode.Alpha3);
        MovePlayer(40f);
        Assert.True(Player.position.x < 1f);
    }

    [Fact]
    public void LevelEndRestartsTheRunOneUnitFaster()
    {
        StartRun();
        // The turret is hidden so the restart's reactivation can be seen. The level end at x 50
        // sends the player back near the start and raises the run speed from 5 to 6.
        Get("Turret").SetActive(false);
        MovePlayer(50f);
        Assert.True(Player.position.x < 1f);
        Assert.True(Get("Turret").activeSelf);
        Assert.Equal(6f, Velocity.x, 3);
    }

    [Fact]
    public void CameraFollowsInXAndInYOnlyPastTheDeadZone()
    {
        StartRun();
        Transform camera = Get("Main Camera").transform;
        // Camera x trails the player by 0 to 1 unit, and its y rests at −1. A player y of 1 leaves
        // the camera y unchanged. The last check asserts that over equal 0.1 s spans the camera
        // drops toward −10 more than three times as far as it rose toward 5.
        Driver.Run(2f);
        Assert.InRange(Player.position.x - camera.position.x, 0f, 1f);
        Assert.Equal(-1f, camera.position.y, 1);
        Player.position = new Vector3(Player.position.x, 1f, 0f);
        Driver.Run(1f);
        Assert.Equal(-1f, camera.position.y, 1);
        Player.position = new Vector3(Player.position.x, 5f, 0f);
        Driver.Run(0.1f);
        float rising = camera.position.y + 1f;
        Player.position = new Vector3(Player.position.x, -10f, 0f);
        Driver.Run(0.1f);
        Assert.True(-1f - camera.position.y > 3f * rising);
    }

    [Fact]
    public void ParallaxFollowsHalfTheCameraAndWraps()
    {
        StartRun();
        Transform layer = Get("Background").transform, camera = Get("Main Camera").transform;
        Driver.Run(1f);
        // The background's x is half the camera's x and its y is fixed at 0. Over 240 frames it
        // jumps forward by more than 15 at least once, yet always stays within 10 of the camera.
        Assert.Equal(camera.position.x / 2f, layer.position.x, 2);
        Assert.Equal(0f, layer.position.y);
        bool wrapped = false;
        for (int frame = 0; frame < 240; frame++)
        {
            float before = layer.position.x;
            Driver.Step();
            wrapped |= layer.position.x - before > 15f;
            Assert.InRange(layer.position.x, camera.position.x - 10f, camera.position.x + 10f);
        }
        Assert.True(wrapped);
    }

    [Fact]
    public void RotatingTrapTurnsClockwise()
    {
        // The start angle is read before StartRun, while time is frozen. One second of play lowers
        // z by 50 degrees; the + 360 and % 360 keep the expected value in the 0 to 360 range that
        // eulerAngles returns. Precision 0 compares whole degrees.
        Transform trap = Get("RotatingTrap").transform;
        StartRun();
        float start = trap.rotation.eulerAngles.z;
        Driver.Run(1f);
        Assert.Equal((start - 50f + 360f) % 360f, trap.rotation.eulerAngles.z, 0);
    }

    [Fact]
    public void SpikesRiseFromHidingThenSinkAgain()
    {
        StartRun();
        // The spikes start hidden at y −2, reach exactly y 0 and shake off their x of 26, then
        // sink back to −2. The loop allows 60 × 8 steps, which is 8 s at the 60-per-second frame
        // that the 5/60 check above implies.
        Transform spikes = Get("Spikes").transform;
        Assert.Equal(-2f, spikes.position.y);
        bool rose = false, shook = false;
        for (int i = 0; i < 60 * 8 && !(rose && spikes.position.y == -2f); i++)
        {
            Driver.Step();
            rose |= spikes.position.y == 0f;
            shook |= spikes.position.x != 26f;
        }
        Assert.True(rose);
        Assert.True(shook);
        Assert.Equal(-2f, spikes.position.y);
    }
}
