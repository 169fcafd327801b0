/*
 * Runs five player masks, each gated by its own cooldown: a mask fires only once Time.time minus
 * its LastUsed reaches its Cooldown, and firing stamps LastUsed with the current time. The jump
 * mask pushes the player's Rigidbody upward, slow scales the player's speeds, stealth flags
 * enemies in the scene, and attack grants shots. Teleport needs StartChargingTeleport before
 * ExecuteTeleport. While charging, Update swings a power value between 5 and 15 and mirrors it on
 * a slider, and release turns that power into a velocity toward a target point. The remaining
 * methods give remaining time, cooldown lengths and 0 to 1 ratios for display.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class MasksBehaviour : MonoBehaviour
{
    #region Masques

    [Header("Masques")]
    [SerializeField] private Masque masqueDeSaut = new Masque { Cooldown = 5f };                 // Masque de saut
    [SerializeField] private Masque slowMask = new Masque { Cooldown = 5f };                     // Masque slow
    [SerializeField] private Masque furtifMask = new Masque { Cooldown = 10f, duration = 5f };   // Masque furtif
    [SerializeField] private Masque MasqueTeleport = new Masque { Cooldown = 6f };               // Masque de téléportation
    [SerializeField] private Masque masqueAttack = new Masque { Cooldown = 5f };                 // Masque d'attaque

    [Header("Parametres")]
    [SerializeField] private int jumpMod = 1;                        // Force du saut : 1 = 3, 2 = 6, sinon 9
    [SerializeField] private float slowSpeedRatio = 0.5f;            // Ratio appliqué aux vitesses du joueur

    #endregion

    #region References

    [Header("Joueur")]
    [SerializeField] private Rigidbody playerRb;                     // Rigidbody du joueur (saut, téléportation)
    [SerializeField] private PlayerBehaviour playerBehaviour;        // Joueur qui reçoit le ratio et les tirs
    [SerializeField] private Slider TPPowerBar;                      // Barre de puissance affichée pendant la charge
    [SerializeField] private Transform lookAtTarget;                 // Point visé par la téléportation

    #endregion

    #region Variables privées

    private bool IsJumpActive;                                       // Saut utilisé, et depuis quand
    private float JumpActiveStartTime;
    private bool IsSlowActive;                                       // Ralentissement utilisé, et depuis quand
    private float SlowActiveStartTime;
    private float furtifActiveStartTime = float.NegativeInfinity;    // Début du furtif : aucun avant le premier usage
    private bool isCharging;                                         // True pendant la charge de téléportation
    private float currentTPPower;                                    // Puissance de téléportation, entre 5 et 15
    private bool movingRight;                                        // True quand la puissance monte

    #endregion

    /// <summary>
    /// Swings the teleport power while charging and shows it on the power bar.
    /// </summary>
    void Update()
    {
        // Power is advanced before the slider reads it, so the bar shows this frame's value; when
        // not charging the slider keeps the last power.
        UpdatePortalPosition();
        TPPowerBar.value = currentTPPower;
    }

    /// <summary>
    /// Uses the teleport mask: its cooldown counts from now.
    /// </summary>
    private void EssayerTPMask()
    {
        MasqueTeleport.LastUsed = Time.time;
    }

    /// <summary>
    /// Progress of a mask's cooldown, from 0 (just used) to 1 (ready).
    /// </summary>
    private float GetCooldownPercent(Masque mask)
    {
        // For example, with Cooldown 10 and a use 4 s ago the result is 0.4, and Clamp01 holds it
        // at 1 once the mask is ready.
        return Mathf.Clamp01((Time.time - mask.LastUsed) / mask.Cooldown);
    }

    public bool IsMasqueSautAvailable()
    {
        // Because the test is >=, the mask is ready at the exact moment elapsed time equals the
        // cooldown.
        return Time.time - masqueDeSaut.LastUsed >= masqueDeSaut.Cooldown;
    }

    public float GetMasqueDeSautCooldown()
    {
        float timeSinceLastUse = Time.time - masqueDeSaut.LastUsed;
        // This gives the remaining seconds, so a use 2 s ago with Cooldown 5 returns 3, and Max
        // keeps it at 0 once ready.
        return Mathf.Max(0f, masqueDeSaut.Cooldown - timeSinceLastUse);
    }

    public float getCDJumpTime()
    {
        return masqueDeSaut.Cooldown;
    }

    public void EssayerMasqueDeSaut()
    {
        if (IsMasqueSautAvailable())
        {
            float jumpForce;
            if (jumpMod == 1)
            {
                jumpForce = 3f;
            }
            else if (jumpMod == 2)
            {
                jumpForce = 6f;
            }
            else
            {
                jumpForce = 9f;
            }
            // Impulse mode changes velocity at once by jumpForce divided by the Rigidbody's mass,
            // so a heavier body rises less.
            playerRb.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
            // The cooldown is stamped only on success, and a call during cooldown does nothing.
            masqueDeSaut.LastUsed = Time.time;
            IsJumpActive = true;
            JumpActiveStartTime = Time.time;
        }
    }

    public void EssayerSlowMask()
    {
        if (IsSlowMaskAvailable())
        {
            // SetSpeedRatio multiplies the player's current walk and run speeds, so uses compound:
            // with ratio 0.5, two uses leave a quarter of the speed.
            playerBehaviour.SetSpeedRatio(slowSpeedRatio);

            slowMask.LastUsed = Time.time;
            IsSlowActive = true;
            SlowActiveStartTime = Time.time;

            Debug.Log("Masque de ralentissement activé");
        }
    }

    public bool IsSlowMaskAvailable()
    {
        return Time.time - slowMask.LastUsed >= slowMask.Cooldown;
    }

    public float GetMasqueDeSlowCooldown()
    {
        float timeSinceLastUse = Time.time - slowMask.LastUsed;
        return Mathf.Max(0f, slowMask.Cooldown - timeSinceLastUse);
    }

    public float getCDSlowtime()
    {
        return slowMask.Cooldown;
    }

    public void EssayerFurtifMask()
    {
        if (IsFurtifMaskAvailable())
        {
            // Inactive enemies are included so that disabled ones get the flag too, and the scene
            // is searched again on each use.
            EnnemiBehaviour[] ennemies =
                FindObjectsByType<EnnemiBehaviour>(FindObjectsInactive.Include,
                    FindObjectsSortMode.InstanceID);

            foreach (EnnemiBehaviour ennemi in ennemies)
            {
                // This method only sets the flag, while isFurtif reports separately whether the
                // effect's time window is still open.
                ennemi.isFurtif = true;
            }

            furtifMask.LastUsed = Time.time;
            furtifActiveStartTime = Time.time;

            Debug.Log("Masque furtif activé");
        }
    }

    public bool IsFurtifMaskAvailable()
    {
        float timeSinceLastUse = Time.time - furtifMask.LastUsed;
        return timeSinceLastUse >= furtifMask.Cooldown;
    }

    public float GetFurtifMaskCooldownPercent()
    {
        return GetCooldownPercent(furtifMask);
    }

    public bool isFurtif()
    {
        // This is true within duration seconds of the last use, so a use at t = 20 with duration 5
        // stays true through t = 25. Before any use the start is negative infinity, the difference
        // is infinite and the result is false.
        return Time.time - furtifActiveStartTime <= furtifMask.duration;
    }

    public float getFurtifCooldown()
    {
        return furtifMask.Cooldown;
    }

    public void StartChargingTeleport()
    {
        // A press during cooldown only logs and leaves the charge state untouched.
        if (!isTPAvailable())
        {
            Debug.Log("Téléportation en cooldown !");
            return;
        }

        isCharging = true;
        TPPowerBar.gameObject.SetActive(true);
        // The cooldown starts when charging starts, not at release, so a long charge uses up part
        // of the wait.
        EssayerTPMask();

        // Each charge restarts at the lower bound, rising.
        currentTPPower = 5f;
        movingRight = true;
    }

    public void UpdatePortalPosition()
    {
        if (!isCharging) return;

        if (movingRight)
        {
            // Power moves 5 units per second, so going from 5 to 15 takes 2 s, and at each end the
            // value is clamped and the direction flips. With Time.timeScale at 0, deltaTime is 0
            // and the power freezes.
            currentTPPower += 5f * Time.deltaTime;

            if (currentTPPower >= 15f)
            {
                currentTPPower = 15f;
                movingRight = false;
            }
        }
        else
        {
            currentTPPower -= 5f * Time.deltaTime;

            if (currentTPPower <= 5f)
            {
                currentTPPower = 5f;
                movingRight = true;
            }
        }
    }

    public void ExecuteTeleport()
    {
        // A release with no charge running, such as one after a press during cooldown, is ignored.
        if (!isCharging) return;

        isCharging = false;
        TPPowerBar.gameObject.SetActive(false);

        // The direction runs from this object, not from the Rigidbody, to the target, and
        // normalizing makes the speed exactly currentTPPower.
        Vector3 directionToLook = (lookAtTarget.position - transform.position).normalized;
        // The velocity is replaced, not added to, so current motion is dropped; a power of 12
        // sends the body at 12 units per second toward the target.
        playerRb.linearVelocity = directionToLook * currentTPPower;

        Debug.Log($"Téléportation ! Puissance : {currentTPPower}");
    }

    public void cancelTP()
    {
        // Cancelling does not refund the cooldown that was already stamped when charging began.
        isCharging = false;
        TPPowerBar.gameObject.SetActive(false);
    }

    public bool isTPAvailable()
    {
        float timeSinceLastUse = Time.time - MasqueTeleport.LastUsed;
        return timeSinceLastUse >= MasqueTeleport.Cooldown;
    }

    public float getTPCD()
    {
        return MasqueTeleport.Cooldown;
    }

    public float GetTeleportMaskCooldownRatio()
    {
        float timeSinceLastUse = Time.time - MasqueTeleport.LastUsed;
        // A use 3 s ago with Cooldown 6 gives 0.5, and the ratio reaches 1 when the mask is ready.
        return Mathf.Clamp01(timeSinceLastUse / MasqueTeleport.Cooldown);
    }

    public void EssayerAttack()
    {
        if (IsMasqueAttackAvailable())
        {
            // The shot count is set to 9, not added to, and LastUsed is stamped after that.
            utiliserMasqueAttack();
            masqueAttack.LastUsed = Time.time;
        }
        else
        {
            Debug.Log("Masque d attaque en cooldown !");
        }
    }

    public void utiliserMasqueAttack()
    {
        playerBehaviour.nbShoot = 9;
    }

    public bool IsMasqueAttackAvailable()
    {
        return Time.time - masqueAttack.LastUsed >= masqueAttack.Cooldown;
    }

    public float GetAttackMaskCDRatio()
    {
        float timeSinceLastUse = Time.time - masqueAttack.LastUsed;
        return Mathf.Clamp01(timeSinceLastUse / masqueAttack.Cooldown);
    }

    public float GetAttackCD()
    {
        return masqueAttack.Cooldown;
    }
}
