/*
 * Forwards UI button events to the player's MasksBehaviour. Teleport needs both events: pressing
 * starts the charge and releasing teleports.
 */
using UnityEngine;

public partial class MaskUI : MonoBehaviour
{
    [SerializeField] private MasksBehaviour maskBehaviour;          // Masques du joueur que les boutons déclenchent

    public void OnJumpMaskButtonPressed()
    {
        maskBehaviour.EssayerMasqueDeSaut();
    }

    public void OnSlowMaskButtonPressed()
    {
        maskBehaviour.EssayerSlowMask();
    }

    public void OnFurtifMaskButtonPressed()
    {
        maskBehaviour.EssayerFurtifMask();
    }

    /// <summary>
    /// Without a matching button-up, the charge and its curve keep updating.
    /// </summary>
    public void OnTeleportButtonDown()
    {
        maskBehaviour.StartChargingTeleport();
    }

    public void OnTeleportButtonUp()
    {
        maskBehaviour.ExecuteTeleport();
    }

    public void OnAttackMaskButtonPressed()
    {
        maskBehaviour.EssayerAttack();
    }
}
