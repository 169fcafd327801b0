extern alias P001;
using TMPro;
using UnityEngine;
using static Kit;

/// <summary>
/// 001_part's scenes: the menu, whose start loads "SlidingSnowBoi (1)" with the player, its masks
/// and their buttons, pause and resume, a destructible crate with a lid, a turret and the debug text.
/// </summary>
public static class Scene001
{
    public const string Menu = "Menu";
    public const string Level = "SlidingSnowBoi (1)";

    public static string Register()
    {
        Driver.RegisterScene(Menu, BuildMenu);
        Driver.RegisterScene(Level, BuildLevel);
        return Menu;
    }

    private static void BuildMenu()
    {
        P001::MenuBehaviour menu = Make("Menu").AddComponent<P001::MenuBehaviour>();
        MakeButton("StartButton", menu.StartGame);
        MakeButton("QuitButton", menu.QuitGame);
    }

    private static void BuildLevel()
    {
        GameObject player = Make("Player");
        Rigidbody body = player.AddComponent<Rigidbody>();
        P001::PlayerBehaviour behaviour = player.AddComponent<P001::PlayerBehaviour>();
        GameObject visual = Make("TeleportVisual");
        visual.AddComponent<MeshRenderer>();
        LineRenderer curve = Make("Curve").AddComponent<LineRenderer>();
        curve.enabled = false;
        P001::MasksBehaviour masks = Add<P001::MasksBehaviour>(player, "playerRigidbody", body, "playerBehaviour", behaviour,
            "playerTransform", player.transform, "teleportVisual", visual.transform, "curvePath", curve);

        P001::MaskUI maskUI = Add<P001::MaskUI>(Make("MaskUI"), "maskBehaviour", masks);
        MaskButtons(maskUI.OnJumpMaskButtonPressed, maskUI.OnSlowMaskButtonPressed, maskUI.OnFurtifMaskButtonPressed,
            maskUI.OnAttackMaskButtonPressed, maskUI.OnTeleportButtonDown, maskUI.OnTeleportButtonUp);

        P001::MenuBehaviour menu = Make("Menu").AddComponent<P001::MenuBehaviour>();
        MakeButton("PauseButton", menu.PauseGame);
        MakeButton("ResumeButton", menu.ResumeGame);

        GameObject crate = Make("Crate", 0f, 0f, null, 3f);
        crate.AddComponent<MeshRenderer>();
        crate.AddComponent<BoxCollider>();
        crate.AddComponent<P001::DestructibleObject>();
        GameObject lid = Make("CrateLid", 0f, 0.5f, crate.transform);
        lid.AddComponent<MeshRenderer>();
        lid.AddComponent<BoxCollider>();
        Make("Turret", 5f).AddComponent<P001::Tourelle>();
        Add<P001::DebugDisplay>(Make("DebugDisplay"), "debugText", Make("DebugText").AddComponent<TextMeshProUGUI>());
    }
}
