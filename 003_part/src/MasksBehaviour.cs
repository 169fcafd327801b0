using UnityEngine;

/// <summary>
/// Gère l'ensemble des 5 masques de pouvoir du joueur : saut, slow, furtif, téléportation et attaque.
/// </summary>
public class MasksBehaviour : MonoBehaviour
{
    #region Masque Attaque

    [Header("Masque attaque")]
    [SerializeField] private float attackMaskCooldown = 4f;          // Durée du cooldown du masque d'attaque
    [SerializeField] private float instantMaskVisualDuration = 0.5f; // Durée d'affichage du visuel pour les masques instantanés (saut, attaque)

    #endregion

    #region Parametres

    [Header("Masque Saut")]
    [SerializeField] private float puissanceDeSaut = 10f;            // Vélocité Y appliquée lors de l'utilisation du masque de saut
    [SerializeField] private float coolDownMasqueDeSaut = 3f;        // Cooldown en secondes du masque de saut


    [Header("Masque Slow")]
    [SerializeField] private float slowSpeedRatio = 0.33f;           // Ratio de vitesse appliqué sur le joueur pendant le ralentissement
    [SerializeField] private float slowDuration = 2f;                // Durée du ralentissement en secondes (= durée visuelle)
    [SerializeField] private float coolDownMasqueSlow = 4f;          // Cooldown en secondes du masque slow


    [Header("Masque furtif")]
    [SerializeField] private float furtifDuration = 2f;              // Durée de l'invulnérabilité (aussi = durée visuelle du prefab protection)
    [SerializeField] private float furtifMaskCooldown = 5f;          // Cooldown en secondes du masque furtif

    [Header("Masque TP")]
    [SerializeField] private float teleportDistance = 4f;              // Distance de TP horizontal
    [SerializeField] private float teleportMaskCooldown = 5f;          // Cooldown en secondes du masque TP


    #endregion

    #region Prefabs et effets visuels

    [SerializeField] private GameObject portalPrefab;                // Prefab du portail indicateur de destination téléportation
    [SerializeField] private GameObject attackPrefab;                // Prefab du projectile d'attaque
    [SerializeField] private Transform attackSpawn;                  // Position de spawn du projectile d'attaque


    [Header("visuels masque")]
    [SerializeField] private GameObject prefabJump;                 //Prefab pour le masque de JUMP
    [SerializeField] private GameObject prefabSlow;                 //Prefab pour le masque de SLOW
    [SerializeField] private GameObject prefabProtect;              //Prefab pour le masque de FURTIF
    [SerializeField] private GameObject prefabTeleport;             //Prefab pour le masque de TELEPORT
    [SerializeField] private GameObject prefabAttack;               //Prefab pour le masque de ATTACK

    private float maskVisualTimer = 0f;                             //Compteur pour les visuels de masques
    private bool isMaskVisualActive = false;                        //Si le visuel d'un masque est actif

    #endregion




    #region variables pour le masque de saut

    private float jumpMaskTimer = 0;      // Timer pour savoir si le masque est utilisable à nouveau
    private bool jumpMaskAvailable = true; // Si le masque est utilisable

    #endregion

    #region variables pour le masque slow

    private float masqueSlowTimer = 0f;
    private bool masqueSlowAvailable = true;
    private bool isSlow = false;
    private float slowActiveTime = 0f;

    #endregion

    #region Feedback visu

    [Header("Feedback visu")]
    [SerializeField] private SpriteRenderer playerSprite;            // Renderer du sprite du joueur (pour changer la couleur visuelle furtif)

    #endregion

    private Rigidbody2D rigB;                                        // Référence au Rigidbody2D du joueur pour manipuler la vélocité
    private PlayerBehaviour playerBehaviour;                         // Référence au PlayerBehaviour pour appliquer les ratios de vitesse (slow, normal)

    #region variables pour le masque furtif

    private float furtifMaskTimer = 0f;                              // Timer du cooldown du masque furtif
    private bool furtifMaskAvailable = true;                         // Indique si le masque furtif est disponible
    private bool furtifIsActive = false;                             // Indique si le masque furtif est actuellement actif
    private float furtifActiveTimer = 0f;                            // Timer restant de l'effet furtif

    #endregion

    #region variables pour le masque de teleport

    private float teleportMaskTimer = 0f;                            // Timer du cooldown du masque de téléportation
    private bool teleportMaskAvailable = true;                       // Indique si le masque de téléportation est disponible
    private bool isTeleportCharging = false;                         // True si une charge de téléportation est en cours

    private GameObject activePortal = null;                          // Référence au portail actuellement instancié

    #endregion


    #region variables pour le masque d'attaque

    private float attackMaskTimer = 0f;                              // Timer du cooldown du masque d'attaque
    private bool attackMaskAvailable = false;                        // Indique si le masque d'attaque est disponible

    #endregion

    // ----------------------------------------------------------------
    // Initialisation
    // ----------------------------------------------------------------

    void Start()
    {
        // Récupération du Rigidbody2D pour manipuler la vélocité verticale du saut
        rigB = GetComponent<Rigidbody2D>();

        // Récupération de PlayerBehaviour pour appliquer les modificateurs de vitesse (slow)
        playerBehaviour = GetComponent<PlayerBehaviour>();
    }

    /// <summary>
    /// Cooldowns and effect timers are ticked before input is read. A mask whose cooldown ends this
    /// frame can therefore be used on the same frame.
    /// </summary>
    void Update()
    {
        // ---- Timers : gestion des cooldowns ----

        // Décrémentation du cooldown du masque de saut et restauration de la disponibilité
        if (!jumpMaskAvailable)
        {
            // The timer may end slightly below zero. It is overwritten with the full cooldown on
            // the next use, so the remainder is not carried over.
            jumpMaskTimer -= Time.deltaTime;
            if (jumpMaskTimer <= 0)
            {
                jumpMaskAvailable = true;
            }
        }

        // Même logique pour le masque slow
        if (!masqueSlowAvailable)
        {
            masqueSlowTimer -= Time.deltaTime;
            if (masqueSlowTimer <= 0f)
            {
                masqueSlowAvailable = true;
            }
        }

        // Décompte du timer de l'effet slow actif ; déclenche la désactivation à zéro
        if (isSlow)
        {
            slowActiveTime -= Time.deltaTime;
            if (slowActiveTime <= 0)
            {
                // Ends the effect as soon as the remaining time reaches zero or goes below it.
                DesactiverSlowMask();
            }
        }

        // Décrémentation du cooldown du masque furtif
        if (!furtifMaskAvailable)
        {
            furtifMaskTimer -= Time.deltaTime;
            if (furtifMaskTimer <= 0f)
            {
                furtifMaskAvailable = true;
            }
        }

        // Décompte du timer de l'effet furtif actif ; déclenche la désactivation à zéro
        if (furtifIsActive)
        {
            furtifActiveTimer -= Time.deltaTime;
            if (furtifActiveTimer <= 0)
            {
                // Same pattern as slow: the colour is restored and the normal mask returns if
                // nothing else is active.
                DesactiverFurtifMask();
            }
        }

        // Décrémentation du cooldown du masque de téléportation
        if (!teleportMaskAvailable)
        {
            teleportMaskTimer -= Time.deltaTime;
            if (teleportMaskTimer <= 0f)
            {
                teleportMaskAvailable = true;
            }
        }

        // Décrémentation du cooldown du masque d'attaque
        if (!attackMaskAvailable)
        {
            attackMaskTimer -= Time.deltaTime;
            if (attackMaskTimer <= 0f)
            {
                attackMaskAvailable = true;
            }
        }

        // ---- Téléportation : mise à jour position du portail indicateur ----

        // Tant que le bouton est maintenu, on repositionne le portail à chaque frame
        if (isTeleportCharging)
        {
            UpdatePortalPosition();
        }


        // The visual timer is separate from effect timers. A timed visual can expire while slow or
        // stealth is still running, and in that case the prefab is kept.
        if (isMaskVisualActive)
        {
            maskVisualTimer -= Time.deltaTime;
            if (maskVisualTimer <= 0f)
            {
                isMaskVisualActive = false;
                CheckIfReturnToNormalMask();
            }
        }

        // ---- Entrées input : activation des masques par touches numériques 1-5 ----
        if (Input.GetKeyDown(KeyCode.Alpha1) && jumpMaskAvailable)
        {
            EssayerMasqueDeSaut();
        }

        // The availability check here is repeated inside EssayerSlowMask, so other callers of that
        // public method get the same guard.
        if (Input.GetKeyDown(KeyCode.Alpha2) && masqueSlowAvailable)
        {
            EssayerSlowMask();
        }

        if (Input.GetKeyDown(KeyCode.Alpha3) && furtifMaskAvailable)
        {
            EssayerFurtifMask();
        }

        // Téléportation : départ de la charge au premier appuie de maintien
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            // Availability is checked inside StartChargingTeleport. Pressing 4 during cooldown
            // starts nothing, and the key release then does nothing either.
            StartChargingTeleport();
        }

        // Téléportation : exécution de la téléportation au relâchement du maintien
        if (Input.GetKeyUp(KeyCode.Alpha4))
        {
            // The release always goes through ExecuteTeleport. If no charge is running, both of
            // its branches are skipped.
            ExecuteTeleport();
        }

        // Attaque : utilisation du masque 5
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            EssayerAttack();
        }
    }

    /// <summary>
    /// Only one mask visual is shown at a time. Turning all of them off first means a new mask
    /// replaces the previous visual.
    /// </summary>
    private void ActivateMaskVisual(GameObject maskPrefab, float duration)
    {
        SetAllMaskVisualOff();
        // All five visual prefabs must be assigned. A null reference here or in
        // SetAllMaskVisualOff throws.
        maskPrefab.SetActive(true);
        isMaskVisualActive = true;
        maskVisualTimer = duration;
    }

    private bool IsAnyMaskActive()
    {
        // The normal look only returns when no effect, charge or timed visual is active. This is
        // why each deactivation calls CheckIfReturnToNormalMask.
        return isSlow || furtifIsActive || isTeleportCharging || isMaskVisualActive;
    }

    private void SetAllMaskVisualOff()
    {
        prefabJump.SetActive(false);
        prefabSlow.SetActive(false);
        prefabProtect.SetActive(false);
        prefabTeleport.SetActive(false);
        prefabAttack.SetActive(false);
    }

    private void SetNormalMask()
    {
        SetAllMaskVisualOff();
    }

    private void CheckIfReturnToNormalMask()
    {
        if (!IsAnyMaskActive())
        {
            SetNormalMask();
        }
    }

    // ----------------------------------------------------------------
    // Saut de masque
    // ----------------------------------------------------------------

    /// <summary>
    /// Applique la vélocité Y propulsée, met le masque en cooldown et affiche un log.
    /// </summary>
    private void utiliserMasqueSaut()
    {
        // Application de la vélocité verticale (remplace la vélocité actuelle)
        rigB.linearVelocity = new Vector2(rigB.linearVelocity.x, puissanceDeSaut);

        // Passage du masque en état indisponible et démarrage du cooldown
        jumpMaskAvailable = false;
        jumpMaskTimer = coolDownMasqueDeSaut;

        ActivateMaskVisual(prefabJump, instantMaskVisualDuration);
        Debug.Log("On a utilisé le saut! Coolodwon: " + coolDownMasqueDeSaut + " s");
    }

    /// <summary>Indique si le masque de saut est disponible (non en cooldown).</summary>
    public bool IsMasqueSautAvailable()
    {
        return jumpMaskAvailable;
    }

    /// <summary>Retourne le ratio de cooldown du masque de saut (1 = prêt, 0 = cooldown maximal).</summary>
    public float GetMasqueDeSautCooldown()
    {
        if (jumpMaskAvailable) return 1f;

        // Gives progress from 0 (just used) to 1 (ready). With a 3 s cooldown and 1.5 s left, this
        // is 1 - 0.5 = 0.5.
        return 1f - (jumpMaskTimer / coolDownMasqueDeSaut);
    }

    public float getCDJumpTime()
    { return coolDownMasqueDeSaut; }


    /// <summary>Tente d'utiliser le masque de saut si disponible.</summary>
    public void EssayerMasqueDeSaut()
    {
        if (jumpMaskAvailable)
        {
            utiliserMasqueSaut();
        }
    }

    // ----------------------------------------------------------------
    // Masque slow
    // ----------------------------------------------------------------


    /// <summary>Tente d'utiliser le masque slow si disponible.</summary>
    public void EssayerSlowMask()
    {
        if (masqueSlowAvailable)
        {
            utiliserMasqueSlow();
        }
    }

    /// <summary>
    /// Applique le ratio de vitesse ralenti, met le masque en cooldown et active le timer d'effet.
    /// </summary>
    private void utiliserMasqueSlow()
    {
        isSlow = true;
        slowActiveTime = slowDuration;
        masqueSlowAvailable = false;
        masqueSlowTimer = coolDownMasqueSlow;
        // The slow speed ratio is applied through PlayerBehaviour and restored to 1 in
        // DesactiverSlowMask.
        playerBehaviour.SetSpeedRatio(slowSpeedRatio);

        // The visual lasts as long as the effect, so both end at about the same time.
        ActivateMaskVisual(prefabSlow, slowDuration);
        Debug.Log("Masque de ralentissement utilisé! On ralentit pendant: " + slowDuration + "s");
    }


    /// <summary>
    /// Restaure la vitesse normale lorsque le timer d'effet slow arrive à zéro.
    /// </summary>
    private void DesactiverSlowMask()
    {
        isSlow = false;
        // Always restores 1, not the ratio that was in place before the slow mask.
        playerBehaviour.SetSpeedRatio(1f);
        Debug.Log("Ralentissement terminé)");

        CheckIfReturnToNormalMask();
    }


    /// <summary>Indique si le masque slow est disponible (non en cooldown).</summary>
    public bool IsSlowMaskAvailable()
    {
        return masqueSlowAvailable;
    }

    /// <summary>Retourne le ratio de cooldown du masque slow (1 = prêt, 0 = cooldown maximal).</summary>
    public float GetMasqueDeSlowCooldown()
    {
        if (masqueSlowAvailable) return 1f;
        // With a 4 s cooldown and 1 s left, progress is 1 - 0.25 = 0.75.
        return 1f - (masqueSlowTimer / coolDownMasqueSlow);
    }

    /// <summary>Retourne la durée du cooldown slow en secondes.</summary>
    public float getCDSlowtime()
    { return coolDownMasqueSlow; }


    // ----------------------------------------------------------------
    // Furtif de masque
    // ----------------------------------------------------------------

    /// <summary>Tente d'utiliser le masque furtif si disponible.</summary>
    public void EssayerFurtifMask()
    {
        if (furtifMaskAvailable)
        {
            utiliserMasqueFurtif();
        }
    }

    /// <summary>
    /// Active l'invulnérabilité, change la couleur du sprite en jaune et démarre les timers.
    /// </summary>
    private void utiliserMasqueFurtif()
    {
        furtifIsActive = true;
        furtifActiveTimer = furtifDuration;
        furtifMaskAvailable = false;
        furtifMaskTimer = furtifMaskCooldown;

        // Changement visuel de couleur pour feedback
        if (playerSprite != null)
        {
            // Yellow marks the stealth effect. DesactiverFurtifMask sets white and does not
            // restore the previous colour.
            playerSprite.color = Color.yellow;
        }

        // Stealth has a 5 s cooldown and lasts 2 s, so stealth can never overlap itself.
        ActivateMaskVisual(prefabProtect, furtifDuration);
        Debug.Log("Masque furtif utilisé! Invulnérable pendant " + furtifDuration + " s");
    }


    /// <summary>
    /// Restaure la couleur normale du sprite à l'expiration du timer furtif.
    /// </summary>
    private void DesactiverFurtifMask()
    {
        furtifIsActive = false;

        // Restauration de la couleur normale du sprite
        if (playerSprite != null)
        {
            playerSprite.color = Color.white;
        }

        Debug.Log("Furtivité terminé!");

        CheckIfReturnToNormalMask();
    }

    /// <summary>Indique si le masque furtif est disponible (non en cooldown).</summary>
    public bool IsFurtifMaskAvailable()
    {
        return furtifMaskAvailable;
    }

    /// <summary>Retourne le ratio de cooldown du masque furtif (1 = prêt, 0 = cooldown maximal).</summary>
    public float GetFurtifMaskCooldownPercent()
    {
        if (furtifMaskAvailable) return 1f;

        // With a 5 s cooldown and 2 s left, progress is 1 - 0.4 = 0.6.
        return 1f - (furtifMaskTimer / furtifMaskCooldown);
    }

    /// <summary>Indique si l'effet furtif est actuellement actif.</summary>
    public bool isFurtif()
    {
        return furtifIsActive;
    }

    /// <summary>Retourne le cooldown du masque furtif en secondes.</summary>
    public float getFurtifCooldown()
    { return furtifMaskCooldown; }

    // ----------------------------------------------------------------
    // Téléportation de masque
    // ----------------------------------------------------------------

    /// <summary>
    /// Instancie le prefab portail à la position initiale quand la charge commence.
    /// </summary>
    public void StartChargingTeleport()
    {
        if (teleportMaskAvailable)
        {
            isTeleportCharging = true;
            SetAllMaskVisualOff();
            // The teleport visual has no timer. It stays until CheckIfReturnToNormalMask runs
            // after the charge ends.
            prefabTeleport.SetActive(true);

            if (portalPrefab != null)
            {
                //Création du portail
                activePortal = Instantiate(portalPrefab);
                Debug.Log($"Portail créé : {activePortal.name} à la position {activePortal.transform.position}");
                Debug.Log($"Portail actif ? {activePortal.activeSelf}");

                prefabTeleport.SetActive(true);

                // Places the portal on the creation frame, so it does not appear for one frame at
                // the prefab's default position.
                UpdatePortalPosition();
            }
            else
            {
                Debug.LogError("TeleportPortalPrefab est NULL !");
            }
        }
    }


    /// <summary>
    /// Met à jour la position du portail à chaque frame pendant la charge.
    /// </summary>
    public void UpdatePortalPosition()
    {
        if (activePortal != null)
        {
            // The portal always sits teleportDistance units along +X from the player, whichever
            // way the player faces. With distance 4 and the player at x 10, it sits at x 14.
            Vector3 targetPosition = transform.position + new Vector3(teleportDistance, 0, 0);
            activePortal.transform.position = targetPosition;
        }
    }

    /// <summary>
    /// Déplace le joueur à la position du portail, détruit le portail et met le masque en cooldown.
    /// </summary>
    public void ExecuteTeleport()
    {
        if (isTeleportCharging && activePortal != null)
        {
            // The player moves to the portal's last position. That position was updated during
            // this frame's Update, before input was read.
            transform.position = activePortal.transform.position;

            Destroy(activePortal);
            activePortal = null;

            // The cooldown only starts once a teleport actually happens. A charge that ends
            // without a portal costs nothing.
            teleportMaskAvailable = false;
            teleportMaskTimer = teleportMaskCooldown;
            isTeleportCharging = false;
            CheckIfReturnToNormalMask();
            Debug.Log("On s'est TP");
        }
        else if (isTeleportCharging)
        {
            cancelTP();
        }
    }

    /// <summary>
    /// Annule la téléportation en cours et détruit le portail indicateur actif.
    /// </summary>
    public void cancelTP()
    {
        if (activePortal != null)
        {
            Destroy(activePortal);
            activePortal = null;
        }

        isTeleportCharging = false;
        // Returns to the normal mask only if no other mask is still active.
        CheckIfReturnToNormalMask();
    }

    /// <summary>Indique si le masque de téléportation est disponible (non en cooldown).</summary>
    public bool isTPAvailable()
    {
        return teleportMaskAvailable;
    }

    /// <summary>Retourne la durée du cooldown de téléportation en secondes.</summary>
    public float getTPCD()
    {
        return teleportMaskCooldown;
    }

    /// <summary>Retourne le ratio de cooldown du masque de téléportation (1 = prêt, 0 = cooldown maximal).</summary>
    public float GetTeleportMaskCooldownRatio()
    {
        if (teleportMaskAvailable) return 1f;

        // With a 5 s cooldown and 2.5 s left, progress is 0.5.
        return 1f - (teleportMaskTimer / teleportMaskCooldown);
    }


    // ----------------------------------------------------------------
    // Attaque de masque
    // ----------------------------------------------------------------

    public void EssayerAttack()
    {
        if (attackMaskAvailable)
        {
            utiliserMasqueAttack();
        }
    }

    public void utiliserMasqueAttack()
    {
        // Instanciation du prefab d'attaque au point de spawn ou à la position du joueur
        if (attackPrefab != null)
        {
            // Falls back to the player's own position when no spawn point is set.
            Vector3 spawnPosition = attackSpawn != null ? attackSpawn.position : transform.position;
            GameObject attackInstance = Instantiate(attackPrefab, spawnPosition, Quaternion.identity);
            // Parenting the attack makes it follow the player while it extends and retracts.
            attackInstance.transform.parent = this.transform;
        }



        // Démarrage du cooldown du masque d'attaque
        attackMaskAvailable = false;
        // The cooldown starts even when no attack prefab is assigned, so the key press still uses
        // up the mask.
        attackMaskTimer = attackMaskCooldown;

        ActivateMaskVisual(prefabAttack, instantMaskVisualDuration);
        Debug.Log("HE ATTACK!!!");
    }

    /// <summary>Indique si le masque d'attaque est disponible (non en cooldown).</summary>
    public bool IsMasqueAttackAvailable()
    {
        return attackMaskAvailable;
    }

    /// <summary>Retourne le ratio de cooldown du masque d'attaque (1 = prêt, 0 = cooldown maximal).</summary>
    public float GetAttackMaskCDRatio()
    {
        if (attackMaskAvailable) return 1f;

        // With a 4 s cooldown and 3 s left, progress is 1 - 0.75 = 0.25.
        return 1f - (attackMaskTimer / attackMaskCooldown);
    }

    /// <summary>Retourne la durée du cooldown de l'attaque en secondes.</summary>
    public float GetAttackCD()
    { return attackMaskCooldown; }

}
