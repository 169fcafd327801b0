using UnityEngine;

/// <summary>
/// Gère l'animation d'extension et rétraction des tentacules d'attaque du joueur.
/// Les tentacules s'étendent rapidement puis se rétractent spécifique pour le joueur.
/// </summary>
public class AttackTentacles : MonoBehaviour
{
    #region Paramètres tentacules

    [Header("Parametres tentacules")]
    [SerializeField] private float extensionDuration = 0.3f;       // Durée d'extension vers targetScale (secondes)
    [SerializeField] private float retractionDuration = 0.2f;     // Durée de rétraction vers startScale (secondes)
    [SerializeField] private float maxScale = 2f;                 // Scale x cible pendant l'extension

    #endregion

    #region Variables privées

    private float timer = 0f;                   // Timer courant pour l'animation en cours
    private bool isExtending = true;            // True = phase d'extension active
    private bool isRetracting = false;          // True = phase de rétraction active
    private Vector3 startScale;                 // Scale initial (tentacule invisible)
    private Vector3 targetScale;                // Scale cible (tentacule pleinement étendu)

    #endregion


    // ----------------------------------------------------------------
    // Initialisation
    // ----------------------------------------------------------------

    /// <summary>
    /// Calcule les bornes d'animation et démarre la scale du tentacule à zéro sur X.
    /// </summary>
    void Start()
    {
        // Calcul des bornes d'animation basées sur la scale Y actuelle
        startScale  = new Vector3(0f, this.transform.localScale.y, 1f);
        // Only X is animated and Y is kept from the scene. With maxScale 2 and 0.3 s of extension,
        // X is 1 after 0.15 s.
        targetScale = new Vector3(maxScale, this.transform.localScale.y, 1f);

        // Départ à scale X nulle pour l'effet d'apparition depuis la source
        this.transform.localScale = startScale;
    }

    // ----------------------------------------------------------------
    // Boucle de mise à jour
    // ----------------------------------------------------------------

    /// <summary>
    /// Gère les deux phases séquentielles : extension puis rétraction avec destruction en fin de cycle.
    /// </summary>
    void Update()
    {
        if (isExtending) // Phase d'extension : scale de 0 vers maxScale
        {
            timer += Time.deltaTime;
            // On the last frame t goes past 1. Vector3.Lerp clamps t, so the scale stops at
            // targetScale and the phase switch below still fires. If extensionDuration is 0, t is
            // infinite and the phase ends on the first frame.
            float t = timer / extensionDuration;
            transform.localScale = Vector3.Lerp(startScale, targetScale, t);

            if (t >= 1f) // Extension terminée, on bascule en rétraction
            {
                isExtending = false;
                isRetracting = true;
                // Reset so retraction counts from zero and not from the time left over from
                // extension.
                timer = 0f;
            }
        }
        else if (isRetracting) // Phase de rétraction : scale de maxScale vers 0
        {
            timer += Time.deltaTime;
            float t = timer / retractionDuration;
            // Lerp runs from targetScale back to startScale, so X shrinks from maxScale to 0 over
            // retractionDuration.
            transform.localScale = Vector3.Lerp(targetScale, startScale, t);

            if (t >= 1f) // Rétraction terminée, on détruit l'objet
            {
                // The object is removed at the end of the frame. Nothing below resets the flags
                // because the tentacle never restarts.
                Destroy(gameObject);
            }
        }
    }

    // ----------------------------------------------------------------
    // Collision
    // ----------------------------------------------------------------

    /// <summary>
    /// Détruit les objets destructibles et les ennemis au contact du tentacule.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Destruction d'un objet destructible s'il possède le composant
        DestructibleObject dest = collision.GetComponent<DestructibleObject>();
        // An object can be both destructible and tagged Enemy, so both branches may run for the
        // same collider.
        if (dest != null)
        {
            dest.DestroyObject();
            Debug.Log("Destruction de l'objet: " + collision.name);
        }

        // Destruction d'un ennemi touché par le tentacule
        if (collision.CompareTag("Enemy"))
        {
            // Enemies are removed outright and have no respawn path here, unlike
            // DestructibleObject.
            Destroy(collision.gameObject);
            Debug.Log("Ennemi détruit:" + collision.name);
        }
    }
}
