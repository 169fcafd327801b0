extern alias P002;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// 002_part's scene: the menu, the first-person player with its respawn points, masks, power bar
/// and look target, the mask buttons, two enemies (one inactive), a crate, a turret and the debug text.
/// </summary>
public static class Scene002
{
    public const string Name = "Level";

    public static string Register()
    {
        Driver.RegisterScene(Name, Build);
        return Name;
    }

    private static void Build()
    {
        P002::MenuBehaviour menu = Make("Menu").AddComponent<P002::MenuBehaviour>();
        GameObject menuUI = Make("MenuUI");
        Driver.Set(menu, "menuUI", menuUI);
        MakeButton("StartButton", menu.StartGame, menuUI.transform);
        MakeButton("ResumeButton", menu.ResumeGame, menuUI.transform);
        MakeButton("QuitButton", menu.QuitGame, menuUI.transform);
        MakeButton("PauseButton", menu.PauseGame);

        GameObject player = Make("Player");
        GameObject respawn = Make("RespawnPoint", 0f, 0f, null, -5f);
        respawn.AddComponent<BoxCollider>();
        P002::PlayerBehaviour behaviour = Add<P002::PlayerBehaviour>(player,
            "_controller", player.AddComponent<CharacterController>(), "fpsController", player.AddComponent<P002::FirstPersonController>(),
            "respawn", respawn.transform, "respawnPlus", Make("RespawnPlusPoint", 0f, 0f, null, 20f).transform);
        Slider powerBar = Make("PowerBar").AddComponent<Slider>();
        powerBar.gameObject.SetActive(false);
        P002::MasksBehaviour masks = Add<P002::MasksBehaviour>(player, "playerRb", player.AddComponent<Rigidbody>(),
            "playerBehaviour", behaviour, "TPPowerBar", powerBar, "lookAtTarget", Make("LookTarget", 0f, 0f, player.transform, 5f).transform);

        P002::MaskUI maskUI = Add<P002::MaskUI>(Make("MaskUI"), "maskBehaviour", masks);
        MaskButtons(maskUI.OnJumpMaskButtonPressed, maskUI.OnSlowMaskButtonPressed, maskUI.OnFurtifMaskButtonPressed,
            maskUI.OnAttackMaskButtonPressed, maskUI.OnTeleportButtonDown, maskUI.OnTeleportButtonUp);

        Make("Enemy", 3f).AddComponent<P002::EnnemiBehaviour>();
        Make("HiddenEnemy", -3f).AddComponent<P002::EnnemiBehaviour>().gameObject.SetActive(false);
        Make("Crate", 0f, 0f, null, 3f).AddComponent<P002::DestructibleObject>();
        Make("Turret", 5f).AddComponent<P002::Tourelle>();
        Add<P002::DebugDisplay>(Make("DebugDisplay"), "debugText", Make("DebugText").AddComponent<TextMeshProUGUI>());
    }
}
