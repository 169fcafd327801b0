using UnityEngine;

public partial class MasksBehaviour : MonoBehaviour
{
    #region Parametres

    [Header("Masque Saut")]
    [SerializeField] private float puissanceSaut = 10f;              // Vélocité Y appliquée par le masque de saut
    [SerializeField] private float cooldownMasqueSaut = 8f;          // Cooldown en secondes du masque de saut

    [Header("Masque Slow")]
    [SerializeField] private float slowMaskSpeedRatio = 0.33f;       // Échelle de temps du jeu pendant le super slow
    [SerializeField] private float cooldownMasqueSlow = 10f;         // Cooldown en secondes du masque slow

    [Header("Masque furtif")]
    [SerializeField] private float cooldownMasqueFurtif = 20f;       // Cooldown en secondes du masque furtif

    [Header("Masque TP")]
    [SerializeField] private float teleportDistance = 4f;            // Distance de la cible devant le joueur
    [SerializeField] private float maxChargeTime = 2f;               // Durée de charge au-delà de laquelle le visuel va au plus vite
    [SerializeField] private float cooldownMasqueTP = 5f;            // Cooldown en secondes du masque TP

    [Header("Masque attaque")]
    [SerializeField] private float maxAttackRange = 10f;             // Portée de l'attaque quand le masque est prêt
    [SerializeField] private float cooldownMasqueAttack = 4f;        // Cooldown en secondes du masque d'attaque

    #endregion

    #region References

    [Header("Joueur")]
    [SerializeField] private Rigidbody playerRigidbody;              // Rigidbody du joueur (saut)
    [SerializeField] private PlayerBehaviour playerBehaviour;        // Joueur qui reçoit le ratio de vitesse
    [SerializeField] private Transform playerTransform;              // Transform du joueur (cible et arrivée de la TP)
    [SerializeField] private Transform teleportVisual;               // Visuel de la destination de téléportation
    [SerializeField] private LineRenderer curvePath;                 // Courbe du joueur à la destination

    #endregion

    #region Variables privées

    private float prochainTempsUtilisationSaut = 0f;                 // Time.time à partir duquel chaque masque est utilisable
    private float prochainTempsUtilisationSlow = 0f;
    private float prochainTempsUtilisationFurtif = 0f;
    private float prochainTempsUtilisationTP = 0f;
    private float prochainTempsUtilisationAttack = 0f;

    private bool furtifEnabled = false;                              // True pendant l'effet furtif
    private bool isCharging = false;                                 // True pendant la charge de téléportation
    private float chargeStartTime;                                   // Time.time du début de la charge
    private float chargeDuration;                                    // Durée de charge, bornée à maxChargeTime
    private float attackRange;                                       // Portée du dernier tir
    private bool triggerAttack = false;                              // Un tir a été demandé
    private bool didThisShot = true;                                 // Le dernier tir a été traité

    #endregion

    /// <summary>
    /// Moves the teleport visual while charging, then handles a shot that has not been handled
    /// yet: each destructible within attackRange of the player is destroyed, once.
    /// </summary>
    void Update()
    {
        UpdatePortalPosition();

        if (triggerAttack && !didThisShot)
        {
            foreach (DestructibleObject objet in FindObjectsByType<DestructibleObject>(FindObjectsSortMode.None))
            {
                if (Vector3.Distance(transform.position, objet.transform.position) <= attackRange)
                    objet.DestroyObject();
            }

            didThisShot = true;
            triggerAttack = false;
        }
    }

    /// <summary>
    /// The point teleportDistance ahead of the player, or Vector3.zero ("no target") without a
    /// player transform.
    /// </summary>
    private Vector3 GetTeleportTarget()
    {
        if (playerTransform == null)
            return Vector3.zero;

        return playerTransform.position + playerTransform.forward * teleportDistance;
    }

    /// <summary>
    /// Draws curvePath from the player to targetPos as an arc, its middle one unit up.
    /// </summary>
    private void UpdateCurve(Vector3 targetPos)
    {
        const int points = 10;
        curvePath.positionCount = points;

        for (int i = 0; i < points; i++)
        {
            float t = i / (points - 1f);
            Vector3 point = Vector3.Lerp(playerTransform.position, targetPos, t);
            curvePath.SetPosition(i, point + Vector3.up * (4f * t * (1f - t)));
        }
    }

    public bool IsMasqueSautAvailable()
    {
        return Time.time >= prochainTempsUtilisationSaut;
    }

    public float GetMasqueDeSautCooldown()
    {
        float tempsRestant = prochainTempsUtilisationSaut - Time.time;
        return Mathf.Max(0f, tempsRestant);
    }

    public float getCDJumpTime()
    {
        return cooldownMasqueSaut;
    }

    public void EssayerMasqueDeSaut()
    {
        if (IsMasqueSautAvailable())
        {
            // Keeps the horizontal velocity and replaces only the vertical one, so a jump does not
            // stop lateral movement.
            playerRigidbody.linearVelocity = new Vector3(
                playerRigidbody.linearVelocity.x,
                puissanceSaut,
                playerRigidbody.linearVelocity.z
            );
            // The cooldown starts at use. For example, a cooldown of 8 used at t=10 makes the mask
            // available again at t=18.
            prochainTempsUtilisationSaut = Time.time + cooldownMasqueSaut;
        }
        else
        {
            Debug.Log("Masque de saut non disponible (cooldown actif)");
        }
    }

    public void EssayerSlowMask()
    {
        if (IsSlowMaskAvailable())
        {
            playerBehaviour?.SetSpeedRatio(slowMaskSpeedRatio);
            // Invoke uses scaled time, so the 5 seconds stretch while the game is slowed and stop
            // while it is paused.
            Invoke(nameof(ReleaseSlowMask), 5f);
            prochainTempsUtilisationSlow = Time.time + cooldownMasqueSlow;
            Debug.Log("Masque super slow activé !");
        }
        else
        {
            Debug.Log("Masque super slow non disponible (cooldown actif)");
        }
    }

    private void ReleaseSlowMask()
    {
        playerBehaviour?.SetSpeedRatio(1);
        Debug.Log("Masque super slow désactivé.");
    }

    public bool IsSlowMaskAvailable()
    {
        return Time.time >= prochainTempsUtilisationSlow;
    }

    public float GetMasqueDeSlowCooldown()
    {
        float tempsRestant = prochainTempsUtilisationSlow - Time.time;
        return Mathf.Max(0f, tempsRestant);
    }

    public float getCDSlowtime()
    {
        return cooldownMasqueSlow;
    }

    public void EssayerFurtifMask()
    {
        if (IsFurtifMaskAvailable())
        {
            furtifEnabled = true;
            // Stealth lasts 30 seconds of scaled time, whatever cooldownMasqueFurtif is.
            Invoke(nameof(ReleaseFurtifMask), 30f);
            prochainTempsUtilisationFurtif = Time.time + cooldownMasqueFurtif;
            Debug.Log("Masque furtif activé !");
        }
        else
        {
            Debug.Log("Masque furtif non disponible (cooldown actif)");
        }
    }

    public bool IsFurtifMaskAvailable()
    {
        return Time.time >= prochainTempsUtilisationFurtif;
    }

    private void ReleaseFurtifMask()
    {
        furtifEnabled = false;
        Debug.Log("Masque furtif désactivé.");
    }

    public float GetFurtifMaskCooldownPercent()
    {
        float tempsRestant = prochainTempsUtilisationFurtif - Time.time;
        if (tempsRestant <= 0f) return 1f;
        // Returns progress from 0 to 1. For example, a cooldown of 20 with 5 seconds left gives
        // 0.75.
        return 1f - (tempsRestant / cooldownMasqueFurtif);
    }

    public bool isFurtif()
    {
        return furtifEnabled;
    }

    public float getFurtifCooldown()
    {
        return cooldownMasqueFurtif;
    }

    public void StartChargingTeleport()
    {
        if (!isTPAvailable()) return;

        isCharging = true;
        chargeStartTime = Time.time;
        curvePath.enabled = true;

        if (playerTransform != null)
            teleportVisual.position = playerTransform.position;

        Debug.Log("Started charging teleport");
    }

    public void UpdatePortalPosition()
    {
        if (!isCharging)
            return;

        chargeDuration = Time.time - chargeStartTime;
        // Charge is capped at maxChargeTime, so the ratio used below stays between 0 and 1.
        chargeDuration = Mathf.Min(chargeDuration, maxChargeTime);

        Vector3 targetPos = GetTeleportTarget();
        // A zero vector is treated as "no target", and the visual keeps its last position.
        if (targetPos == Vector3.zero)
            return;

        teleportVisual.position = Vector3.Lerp(
            teleportVisual.position,
            targetPos,
            Time.deltaTime * Mathf.Lerp(10f, 200f, chargeDuration / maxChargeTime)
        );

        UpdateCurve(targetPos);
    }

    public void ExecuteTeleport()
    {
        if (!isCharging) return; // Aucune charge en cours (cooldown actif)

        if (playerTransform == null || playerRigidbody == null)
        {
            Debug.LogError("Cannot teleport: references missing");
            cancelTP();
            return;
        }

        // Final teleport position
        Vector3 tp = teleportVisual.position + Vector3.up * 0.5f;
        playerTransform.position = tp;

        Debug.Log("Teleported to: " + tp);

        cancelTP();
    }

    public void cancelTP()
    {
        isCharging = false;
        chargeDuration = 0f;

        if (playerTransform != null)
            teleportVisual.position = playerTransform.position; // Not visible while not charging TP

        // Every path ends here, including a successful teleport and the missing-reference abort,
        // so each one starts the cooldown.
        prochainTempsUtilisationTP = Time.time + cooldownMasqueTP;
    }

    public bool isTPAvailable()
    {
        return Time.time >= prochainTempsUtilisationTP;
    }

    public float getTPCD()
    {
        float tempsRestant = prochainTempsUtilisationTP - Time.time;
        return Mathf.Max(0f, tempsRestant);
    }

    public float GetTeleportMaskCooldownRatio()
    {
        float tempsRestant = prochainTempsUtilisationTP - Time.time;
        // Goes below 0 once the cooldown has elapsed, because it is not clamped.
        return tempsRestant / cooldownMasqueTP;
    }

    public void EssayerAttack()
    {
        if (IsMasqueAttackAvailable())
        {
            utiliserMasqueAttack();
            prochainTempsUtilisationAttack = Time.time + cooldownMasqueAttack;
        }
        else
        {
            Debug.Log("Masque d'attaque non disponible (cooldown actif)");
        }
    }

    //permet d'obtenir la portée max selon le CD du masque
    public void utiliserMasqueAttack()
    {
        if (cooldownMasqueAttack != 0)
        {
            // Runs before EssayerAttack sets the new cooldown, so the ratio uses the previous end
            // time, kept between 0 and 1: a ready mask reaches the max range. For example, with a
            // max range of 10 and a ratio of 0.25, the range is 7.5.
            float CDPercent = 1 - Mathf.Clamp01(GetAttackMaskCDRatio());
            attackRange = maxAttackRange * CDPercent;
        }
        else
        {
            attackRange = maxAttackRange;
        }

        // Resetting didThisShot alongside the trigger marks this as a new shot that has not yet
        // been handled.
        triggerAttack = true;

        didThisShot = false;
    }

    public bool IsMasqueAttackAvailable()
    {
        return Time.time >= prochainTempsUtilisationAttack;
    }

    public float GetAttackMaskCDRatio()
    {
        float tempsRestant = prochainTempsUtilisationAttack - Time.time;
        return tempsRestant / cooldownMasqueAttack;
    }

    public float GetAttackCD()
    {
        return cooldownMasqueAttack;
    }
}
