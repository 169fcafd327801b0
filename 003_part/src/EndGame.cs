using UnityEngine;

/// <summary>
/// Déclenche le passage au palier suivant quand le joueur traverse la zone de fin de niveau.
/// </summary>
public class EndGame : MonoBehaviour
{
    // ----------------------------------------------------------------
    // Trigger de fin
    // ----------------------------------------------------------------

    /// <summary>
    /// Appelle RespawnPlus sur le joueur lors du contact avec la zone de fin.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Vérification du contact avec le joueur uniquement
        if (collision.CompareTag("Player"))
        {
            // The tag is checked first, so GetComponent only runs for the player's collider.
            PlayerBehaviour player = collision.GetComponent<PlayerBehaviour>();
            if (player != null)
            {
                // Whatever happens at the end of the level is up to PlayerBehaviour. This trigger
                // only forwards the contact.
                player.RespawnPlus();
            }
        }
    }
}
