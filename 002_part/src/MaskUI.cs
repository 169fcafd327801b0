/*
 * Forwards UI button events to the player's masks, one handler per mask, with teleport split into
 * two handlers so that pressing starts the charge and releasing fires it.
 */
using UnityEngine;
using UnityEngine.UI;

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
    /// This must come before OnTeleportButtonUp, because a release with no charge started is
    /// ignored.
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
