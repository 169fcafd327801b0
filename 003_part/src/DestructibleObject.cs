using System.Collections;
using UnityEngine;

/// <summary>
/// Objet destructible avec fondu visuel, respawn optionnel et réinitialisation des tourelles associées.
/// </summary>
public class DestructibleObject : MonoBehaviour
{
    #region Paramètres destruction

    [Header("Destruction Settings")]
    [SerializeField] private bool canRespawn = true;   // Si false, la destruction est permanente

    #endregion

    #region Variables privées

    private Vector3 startPosition;              // Position initiale pour le respawn
    private Quaternion startRotation;           // Rotation initiale pour le respawn
    private bool isDeadge;                     // True si l'objet est actuellement détruit
    private SpriteRenderer sr;                  // Renderer visuel de l'objet
    private Collider2D col;                     // Collider physique de l'objet

    #endregion


    // ----------------------------------------------------------------
    // Initialisation
    // ----------------------------------------------------------------

    /// <summary>
    /// Sauvegarde les transforms de départ et récupère les composants visuels et physiques.
    /// </summary>
    void Start()
    {
        startPosition = transform.position;
        startRotation = transform.rotation;

        sr = GetComponent<SpriteRenderer>();
        // Only a BoxCollider2D is fetched. With any other collider type, col stays null and the
        // collider is never toggled.
        col = GetComponent<BoxCollider2D>();
    }

    // ----------------------------------------------------------------
    // Gestion publique de la destruction
    // ----------------------------------------------------------------

    /// <summary>
    /// Déclenche le fondu visuel et désactive le collider. No-op si l'objet est déjà détruit.
    /// </summary>
    public void DestroyObject()
    {
        // This guard keeps a second hit from starting another fade coroutine on the same object.
        if (isDeadge) return; // Éviter les destructions multiples

        isDeadge = true;
        StartCoroutine(FadeOut(0.3f));  // Fondu à 0.3 secondes

        // The collider is disabled at once, not after the fade, so nothing collides with the
        // object while it fades out.
        if (col != null) col.enabled = false;

        Debug.Log("on detruit l'objet: " + gameObject.name);
    }

    /// <summary>
    /// Réapparaît l'objet uniquement si canRespawn est activé.
    /// </summary>
    public void Respawn()
    {
        // When respawn is off, no state is touched and the object stays destroyed.
        if (!canRespawn) return; // Ce destructible ne respawnera jamais

        isDeadge = false;
        StopAllCoroutines(); // Arrête un fondu encore en cours

        // Restaure les transforms initiaux
        transform.position = startPosition;
        transform.rotation = startRotation;

        // Restaure la visibilité du sprite
        if (sr != null)
        {
            sr.enabled = true;
            // Alpha is set back to 1 because FadeOut left it at 0 and disabled the renderer.
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 1f);
        }

        // Réactive le collider pour redevenir interactif
        if (col != null) col.enabled = true;

        // Réinitialise le tir de la tourelle associée
        Tourelle tourelle = GetComponent<Tourelle>();
        if (tourelle != null)
        {
            // A Tourelle on the same object has its shooting reset whenever the object respawns.
            tourelle.resetTir();
        }

        Debug.Log("objet respawned: " + gameObject.name);
    }

    /// <summary>
    /// Retourne si l'objet est actuellement en état de destruction.
    /// </summary>
    public bool isItDeadge()
    {
        return isDeadge;
    }

    // ----------------------------------------------------------------
    // Coroutine privée
    // ----------------------------------------------------------------

    /// <summary>
    /// Coroutine de fondu visuel de la transparence vers zéro puis désactivation du renderer.
    /// </summary>
    private IEnumerator FadeOut(float duration)
    {
        if (sr == null) yield break;

        Color startColor = sr.color;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // On the last frame elapsed / duration can exceed 1. Mathf.Lerp clamps it, so alpha
            // ends at exactly 0. For example, 0.15 s into a 0.3 s fade gives alpha 0.5.
            float alpha = Mathf.Lerp(1f, 0f, elapsed / duration);
            sr.color = new Color(startColor.r, startColor.g, startColor.b, alpha);
            yield return null;
        }

        // Masque finalement le renderer
        sr.enabled = false;
    }
}
