/*
 * Connects the on-screen mask buttons to the MasksBehaviour referenced in maskSystem and shows
 * each mask's cooldown state. At Start, the jump, slow, stealth and attack buttons get a single
 * press listener each, and the teleport button gets a press listener that starts charging and a
 * release listener that fires. Each frame, Update asks maskSystem for every mask's availability,
 * cooldown ratio and cooldown duration, and UpdateMaskUI turns these into button state, a
 * countdown label and a fill overlay. The UI holds no cooldown state of its own and reads
 * everything fresh from maskSystem every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
public class MaskUI : MonoBehaviour
{
    [Header("objets")]
    [SerializeField] private MasksBehaviour maskSystem;

    [Header("UI Masque Saut")]
    [SerializeField] private Button boutonMasqueDeSaut;
    [SerializeField] private Image OverlayCooldownJump;
    [SerializeField] private TextMeshProUGUI cooldownTextJump;

    [Header("UI Masque Slow")]
    [SerializeField] private Button boutonMasqueSlow;
    [SerializeField] private Image OverlayCooldownSlow;
    [SerializeField] private TextMeshProUGUI cooldownTextSlow;

    [Header("UI Masque Furtif")]
    [SerializeField] private Button boutonMasqueFurtif;
    [SerializeField] private Image OverlayCooldownFurtif;
    [SerializeField] private TextMeshProUGUI cooldownTextFurtif;

    [Header("UI Masque Attack")]
    [SerializeField] private Button boutonMasqueAttack;
    [SerializeField] private Image OverlayCooldownAttack;
    [SerializeField] private TextMeshProUGUI cooldownTextAttack;

    [Header("UI Masque Teleport")]
    [SerializeField] private Button boutonMasqueTP;
    [SerializeField] private Image OverlayCooldownTP;
    [SerializeField] private TextMeshProUGUI cooldownTextTP;

    private void Start()
    {
        SetupButton(boutonMasqueDeSaut, OnJumpMaskButtonPressed);
        SetupButton(boutonMasqueSlow, OnSlowMaskButtonPressed);
        SetupButton(boutonMasqueFurtif, OnFurtifMaskButtonPressed);
        SetupButton(boutonMasqueAttack, OnAttackMaskButtonPressed);
        SetupTeleportButton();
    }

    /// <summary>
    /// Fires the callback on PointerDown, so a mask triggers as soon as the button is pressed
    /// rather than on release. An existing EventTrigger is reused, so each call appends an entry
    /// and any entries already on it stay in place.
    /// </summary>
    private void SetupButton(Button button, UnityEngine.Events.UnityAction callback)
    {
        EventTrigger trigger = button.gameObject.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = button.gameObject.AddComponent<EventTrigger>();
        }

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback.AddListener((data) => { callback(); });
        trigger.triggers.Add(entry);
    }

    /// <summary>
    /// Charging must begin on press and the teleport must fire on release, so both entries go on
    /// the same trigger.
    /// </summary>
    private void SetupTeleportButton()
    {
        EventTrigger trigger = boutonMasqueTP.gameObject.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = boutonMasqueTP.gameObject.AddComponent<EventTrigger>();
        }

        // Quand on appuie
        EventTrigger.Entry entryDown = new EventTrigger.Entry();
        entryDown.eventID = EventTriggerType.PointerDown;
        entryDown.callback.AddListener((data) => { OnTeleportButtonDown(); });
        trigger.triggers.Add(entryDown);

        // Quand on relâche
        EventTrigger.Entry entryUp = new EventTrigger.Entry();
        entryUp.eventID = EventTriggerType.PointerUp;
        entryUp.callback.AddListener((data) => { OnTeleportButtonUp(); });
        trigger.triggers.Add(entryUp);
    }

    private void Update()
    {
        // The cooldown duration is passed alongside the ratio so UpdateMaskUI can turn the ratio
        // into seconds.
        UpdateMaskUI(maskSystem.IsMasqueSautAvailable(), maskSystem.GetMasqueDeSautCooldown(), boutonMasqueDeSaut, OverlayCooldownJump, cooldownTextJump,maskSystem.getCDJumpTime());
        UpdateMaskUI(maskSystem.IsSlowMaskAvailable(), maskSystem.GetMasqueDeSlowCooldown(), boutonMasqueSlow, OverlayCooldownSlow, cooldownTextSlow,maskSystem.getCDSlowtime());
        UpdateMaskUI(maskSystem.IsFurtifMaskAvailable(), maskSystem.GetFurtifMaskCooldownPercent(), boutonMasqueFurtif, OverlayCooldownFurtif, cooldownTextFurtif, maskSystem.getFurtifCooldown());
        UpdateMaskUI(maskSystem.isTPAvailable(), maskSystem.GetTeleportMaskCooldownRatio(), boutonMasqueTP, OverlayCooldownTP, cooldownTextTP, maskSystem.getTPCD());
        UpdateMaskUI(maskSystem.IsMasqueAttackAvailable(), maskSystem.GetAttackMaskCDRatio(), boutonMasqueAttack, OverlayCooldownAttack, cooldownTextAttack,maskSystem.GetAttackCD());
    }

    /// <summary>
    /// Treats cooldownRatio as the fraction of the cooldown already elapsed. The text and overlay
    /// are optional and are skipped when null, but the button must be assigned.
    /// </summary>
    private void UpdateMaskUI(bool isAvailable, float cooldownRatio, Button bouton, Image overlay, TextMeshProUGUI text,float CDDuration)
    {
        bouton.interactable = isAvailable;

        if (!isAvailable && text != null)
        {
            // For example, a ratio of 0.25 on a 4 s cooldown gives (1 − 0.25) × 4 = 3.0, shown as
            // "3.0s".
            float remainingTime = (1 - cooldownRatio) * CDDuration;
            text.text = remainingTime.ToString("F1") + "s";
        }
        else if (text != null)
        {
            // The label is cleared while the mask is available, so no stale countdown stays on
            // screen.
            text.text = "";
        }


        if (overlay != null)
        {
            // The overlay is full at ratio 0, just after use, and empty at ratio 1, when the mask
            // is ready.
            overlay.fillAmount = 1 - cooldownRatio;
        }
    }

    public void OnJumpMaskButtonPressed()
    {
        maskSystem.EssayerMasqueDeSaut();
    }

    public void OnSlowMaskButtonPressed()
    {
        maskSystem.EssayerSlowMask();
    }

    public void OnFurtifMaskButtonPressed()
    {
        maskSystem.EssayerFurtifMask();
    }

    public void OnTeleportButtonDown()
    {
        maskSystem.StartChargingTeleport();
    }

    public void OnTeleportButtonUp()
    {
        maskSystem.ExecuteTeleport();
    }

    public void OnAttackMaskButtonPressed()
    {
        maskSystem.EssayerAttack();
    }
}
