extern alias P003;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// 003_part's scene: the player, camera, parallax, menu and mask UI, then along the run a crate,
/// an enemy, a turret, a trap, spikes, a rotating trap, the dead zone and the level end.
/// </summary>
public static class Scene003
{
    public const string Name = "Runner";

    public static string Register()
    {
        Driver.RegisterScene(Name, Build);
        return Name;
    }

    private static void Build()
    {
        GameObject player = Make("Player");
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        Box(player, false);
        SpriteRenderer sprite = player.AddComponent<SpriteRenderer>();
        Add<Animator>(player).runtimeAnimatorController = new RuntimeAnimatorController { name = "PlayerAnimator" };
        player.AddComponent<P003::PlayerBehaviour>();
        GameObject portal = Driver.MakePrefab(Make("Portal"));
        portal.AddComponent<SpriteRenderer>();
        GameObject tentacle = Driver.MakePrefab(Make("Tentacle"));
        tentacle.AddComponent<SpriteRenderer>();
        Box(tentacle, true);
        tentacle.AddComponent<P003::AttackTentacles>();
        P003::MasksBehaviour masks = Add<P003::MasksBehaviour>(player, "portalPrefab", portal, "attackPrefab", tentacle,
            "attackSpawn", Make("AttackSpawn", 0.75f, 0f, player.transform).transform, "playerSprite", sprite,
            "prefabJump", Visual("JumpVisual", player), "prefabSlow", Visual("SlowVisual", player),
            "prefabProtect", Visual("StealthVisual", player), "prefabTeleport", Visual("TeleportVisual", player),
            "prefabAttack", Visual("AttackVisual", player));

        GameObject camera = Make("Main Camera", 0f, 0f, null, -10f);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Add<P003::CameraControl>(camera, "target", player.transform);
        Add<P003::parallaxLayer>(Make("Background"), "repeatX", true).gameObject.AddComponent<SpriteRenderer>();

        P003::MenuBehaviour menu = Make("Menu").AddComponent<P003::MenuBehaviour>();
        GameObject panel = Make("MenuPanel");
        Button start = MakeButton("StartButton", menu.StartGame, panel.transform);
        start.gameObject.AddComponent<P003::boutonHover>();
        TextMeshProUGUI startText = Make("StartText", 0f, 0f, start.transform).AddComponent<TextMeshProUGUI>();
        MakeButton("QuitButton", menu.QuitGame, panel.transform);
        GameObject gameUI = Make("GameUI");
        Driver.Set(menu, "menuPanel", panel);
        Driver.Set(menu, "gameUI", gameUI);
        Driver.Set(menu, "startButtonText", startText);

        P003::MaskUI maskUI = Add<P003::MaskUI>(gameUI, "maskSystem", masks);
        MaskButton(maskUI, gameUI, "Jump", "boutonMasqueDeSaut", "OverlayCooldownJump", "cooldownTextJump");
        MaskButton(maskUI, gameUI, "Slow", "boutonMasqueSlow", "OverlayCooldownSlow", "cooldownTextSlow");
        MaskButton(maskUI, gameUI, "Stealth", "boutonMasqueFurtif", "OverlayCooldownFurtif", "cooldownTextFurtif");
        MaskButton(maskUI, gameUI, "Teleport", "boutonMasqueTP", "OverlayCooldownTP", "cooldownTextTP");
        MaskButton(maskUI, gameUI, "Attack", "boutonMasqueAttack", "OverlayCooldownAttack", "cooldownTextAttack");

        Solid("Crate", 6f).AddComponent<P003::DestructibleObject>();
        Solid("Enemy", 7.5f).tag = "Enemy";
        GameObject turret = Solid("Turret", 14f);
        GameObject boulette = Driver.MakePrefab(Make("Boulette"));
        boulette.AddComponent<SpriteRenderer>();
        boulette.AddComponent<Rigidbody2D>().linearVelocity = new Vector2(-3f, 0f);
        Add<P003::Tourelle>(turret, "boulette", boulette, "spawn", Make("TurretSpawn", -0.5f, 0f, turret.transform).transform);
        turret.AddComponent<P003::DestructibleObject>();
        Box(Make("Trap", 22f), true).gameObject.AddComponent<P003::trapBehaviour>();
        Make("Spikes", 26f).AddComponent<P003::spikeBehaviour>();
        Make("RotatingTrap", 30f).AddComponent<P003::piegeRotatifBehaviour>();
        Box(Make("DeadZone", 40f), true).gameObject.AddComponent<P003::TheDeadZone>();
        Box(Make("LevelEnd", 50f), true).gameObject.AddComponent<P003::EndGame>();
    }

    private static GameObject Visual(string name, GameObject player)
    {
        GameObject visual = Make(name, 0f, 1f, player.transform);
        visual.AddComponent<SpriteRenderer>();
        visual.SetActive(false);
        return visual;
    }

    private static GameObject Solid(string name, float x)
    {
        GameObject go = Make(name, x);
        go.AddComponent<SpriteRenderer>();
        Box(go, false);
        return go;
    }

    private static void MaskButton(P003::MaskUI maskUI, GameObject gameUI, string mask, string button, string overlay, string text)
    {
        Button bouton = MakeButton(mask + "Button", null, gameUI.transform);
        var normal = new Sprite { name = mask };
        bouton.gameObject.AddComponent<Image>().sprite = normal;
        Add<P003::MaskHover>(bouton.gameObject, "normalSprite", normal, "hoverSprite", new Sprite { name = mask + "Hover" });
        Driver.Set(maskUI, button, bouton);
        Driver.Set(maskUI, overlay, Make(mask + "Overlay", 0f, 0f, bouton.transform).AddComponent<Image>());
        Driver.Set(maskUI, text, Make(mask + "Text", 0f, 0f, bouton.transform).AddComponent<TextMeshProUGUI>());
    }
}
