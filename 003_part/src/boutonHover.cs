using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Effet visuel de survol pour un bouton UI : tremblement aléatoire et/ou agrandissement.
/// Contient et Ajoute les comportements automatiquement depuis script.
/// </summary>
public class boutonHover : MonoBehaviour
{
    #region Paramètres effets

    [Header("Effect Settings")]
    [SerializeField] private bool useShake = true;            // Active l'effet de tremblement
    [SerializeField] private float shakeIntensity = 5f;       // Amplitude du tremblement (pixels)
    [SerializeField] private float shakeSpeed = 30f;          // Fréquence du tremblement (non utilisée directement, conservée pour extension)
    [SerializeField] private bool useScale = true;            // Active l'effet d'agrandissement
    [SerializeField] private float scaleMultiplier = 1.1f;    // Multiplicateur d'agrandissement au survol

    #endregion

    #region Variables privées

    private Vector3 originalPosition;                          // Position initiale du bouton
    private Vector3 originalScale;                             // Scale initial du bouton
    private bool isHovering = false;                          // True si le curseur est au-dessus du bouton
    private EventTrigger eventTrigger;                        // Composant de détection des événements UI

    #endregion

    // ----------------------------------------------------------------
    // Initialisation
    // ----------------------------------------------------------------

    /// <summary>
    /// Enregistre les positions et transforms originaux et ajoute les écouteurs d'événements.
    /// </summary>
    void Start()
    {
        // Sauvegarde des transforms d'origine pour les restaurer à la sortie du survol
        originalPosition = transform.localPosition;
        // Saved once in Start. Every hover exit writes these values back, so moving or scaling the
        // button at runtime is undone on the next exit.
        originalScale = transform.localScale;

        // Ajout dynamique du composant EventTrigger s'il n'existe pas déjà
        eventTrigger = GetComponent<EventTrigger>();
        // An EventTrigger already on the object is reused and keeps its own entries. The entries
        // below are added to it.
        if (eventTrigger == null)
        {
            eventTrigger = gameObject.AddComponent<EventTrigger>();
        }

        // Enregistrement de l'écouteur d'entrée du curseur
        EventTrigger.Entry pointerEnter = new EventTrigger.Entry();
        pointerEnter.eventID = EventTriggerType.PointerEnter;
        pointerEnter.callback.AddListener((data) => { OnHoverEnter(); });
        // Listeners are added each time Start runs. They are never removed, and they stay for the
        // life of the component.
        eventTrigger.triggers.Add(pointerEnter);

        // Enregistrement de l'écouteur de sortie du curseur
        EventTrigger.Entry pointerExit = new EventTrigger.Entry();
        pointerExit.eventID = EventTriggerType.PointerExit;
        pointerExit.callback.AddListener((data) => { OnHoverExit(); });
        eventTrigger.triggers.Add(pointerExit);
    }

    // ----------------------------------------------------------------
    // Boucle de mise à jour
    // ----------------------------------------------------------------

    /// <summary>
    /// Applique un décalage de position aléatoire quand le curseur est au-dessus du bouton et shake actif.
    /// </summary>
    void Update()
    {
        if (isHovering && useShake)
        {
            // Génération d'un offset aléatoire borné par shakeIntensity
            float randomX = Random.Range(-shakeIntensity, shakeIntensity);
            float randomY = Random.Range(-shakeIntensity, shakeIntensity);

            // The offset is rebuilt from originalPosition every frame, so the jitter never drifts.
            // With intensity 5, each axis lands between -5 and 5 local units.
            transform.localPosition = originalPosition + new Vector3(randomX, randomY, 0);
        }
    }

    // ----------------------------------------------------------------
    // Gestion des événements de survol
    // ----------------------------------------------------------------

    /// <summary>
    /// Déclenche l'effet d'entrée : active le shake et agrandit le bouton si configuré.
    /// </summary>
    private void OnHoverEnter()
    {
        isHovering = true;

        // Agrandissement du bouton si l'option est activée
        if (useScale)
        {
            // Multiplies the saved scale and not the current one, so repeated enters don't
            // compound. A scale of 1 becomes 1.1.
            transform.localScale = originalScale * scaleMultiplier;
        }
    }

    /// <summary>
    /// Déclenche l'effet de sortie : désactive le shake et restaure position + scale d'origine.
    /// </summary>
    private void OnHoverExit()
    {
        // The flag is cleared before the position is restored, so Update stops writing offsets
        // from the next frame.
        isHovering = false;

        // Restauration de la position d'origine
        transform.localPosition = originalPosition;

        // Restauration de la taille d'origine
        if (useScale)
        {
            // Scale is only restored when useScale is on, matching the only case where
            // OnHoverEnter changed it.
            transform.localScale = originalScale;
        }
    }
}
