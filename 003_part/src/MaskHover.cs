using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Effet visuel de survol pour un bouton UI : changement de sprite et effet de tremblement (shake).
/// </summary>
public class MaskHover : MonoBehaviour
{
    #region Sprites

    [Header("Sprites")]
    [SerializeField] private Sprite normalSprite;  // Sprite affiché au repos
    [SerializeField] private Sprite hoverSprite;   // Sprite affiché au survol

    #endregion

    #region Shake Settings

    [Header("Shaky shaky")]
    [SerializeField] private float shakePower = 5f;   // Amplitude maximale du tremblement en unités Unity
    [SerializeField] private float vitesseShake = 30f; // Fréquence du tremblement (non utilisée directement, conservée pour extension)

    #endregion

    #region Variables privées

    private Image buttonImage;                         // Composant Image du bouton UI
    private Vector3 startPosition;                     // Position locale initiale du bouton
    private bool isHover = false;                     // True si le curseur est au-dessus du bouton
    private EventTrigger eventTrigger;                // Composant de détection des événements UI

    #endregion

    // ----------------------------------------------------------------
    // Initialisation
    // ----------------------------------------------------------------

    /// <summary>
    /// Récupère les composants requis et enregistre les écouteurs d'événements de survol.
    /// </summary>
    void Start()
    {
        buttonImage = GetComponent<Image>();
        // Saved once. Both the shake and the hover exit are measured from this position.
        startPosition = transform.localPosition;

        // Ajout ou récupération du composant EventTrigger pour les événements UI
        eventTrigger = GetComponent<EventTrigger>();
        if (eventTrigger == null)
        {
            // An existing EventTrigger is reused. The entries are appended to its list.
            eventTrigger = gameObject.AddComponent<EventTrigger>();
        }

        // Enregistrement de l'écouteur d'entrée du curseur
        EventTrigger.Entry pointerEnter = new EventTrigger.Entry();
        pointerEnter.eventID = EventTriggerType.PointerEnter;
        pointerEnter.callback.AddListener((data) => { OnHoverEnter(); });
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
    /// Applique un décalage aléatoire à la position locale tant que le curseur est au-dessus.
    /// </summary>
    void Update()
    {
        // Effet shake : décalage position calculé à chaque frame en hover
        if (isHover)
        {
            float randomX = Random.Range(-shakePower, shakePower);
            float randomY = Random.Range(-shakePower, shakePower);

            // The offset is recomputed from startPosition every frame, so the shake never
            // accumulates. With shakePower 5, each axis moves between -5 and 5.
            transform.localPosition = startPosition + new Vector3(randomX, randomY, 0);
        }
    }

    // ----------------------------------------------------------------
    // Gestion des événements de survol
    // ----------------------------------------------------------------

    /// <summary>
    /// Change le sprite en hover sprite et augmente légèrement la taille du bouton.
    /// </summary>
    private void OnHoverEnter()
    {
        isHover = true;

        // Changement de sprite vers la version "hover"
        if (buttonImage != null && hoverSprite != null)
        {
            // A sprite is only swapped when both the Image and the hover sprite exist. Otherwise
            // only the shake and scale apply.
            buttonImage.sprite = hoverSprite;
        }

        // Augmentation de taille pour feedback visuel supplémentaire
        transform.localScale = Vector3.one * 1.1f;
    }

    /// <summary>
    /// Restaure le sprite normal et remet la position et la taille d'origine.
    /// </summary>
    private void OnHoverExit()
    {
        isHover = false;

        // Restauration du sprite normal
        if (buttonImage != null && normalSprite != null)
        {
            buttonImage.sprite = normalSprite;
        }

        // Restauration position et taille d'origine
        transform.localPosition = startPosition;
        // Scale is reset to exactly one, not to the scale the button had before hover. A button
        // authored at another scale ends up at 1 after the first exit.
        transform.localScale = Vector3.one;
    }
}
