using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class PlayerBehaviour : MonoBehaviour
{
    [Header("Déplacement")]
    [SerializeField] private CharacterController _controller;       // Contrôleur coupé pendant un déplacement forcé
    [SerializeField] private FirstPersonController fpsController;   // Vitesses de marche et de course

    [Header("Respawn")]
    [SerializeField] private Transform respawn;                     // Point de respawn (avec sa boîte de déclenchement)
    [SerializeField] private Transform respawnPlus;                 // Second point de respawn

    public int nbShoot;                                             // Tirs restants, fixés par le masque d'attaque

    /// <summary>
    /// Reloads the active scene; Die invokes it by name after 0.5 s.
    /// </summary>
    private void LoadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Respawn()
    {
        // The CharacterController is disabled while moving the transform, otherwise it would
        // override the new position.
        _controller.enabled = false;
        transform.position = respawn.position;
        // Disables the respawn point's trigger so it cannot fire again after use.
        respawn.GetComponent<BoxCollider>().enabled = false;
        _controller.enabled = true;
    }

    public void RespawnPlus()
    {
        _controller.enabled = false;
        transform.position = respawnPlus.position;
        _controller.enabled = true;
    }

    public void Die()
    {
        // LoadScene is looked up by name, so renaming that method breaks the delayed call
        // silently.
        Invoke("LoadScene", 0.5f);
        Debug.Log("Player is dead");
    }

    public void SetSpeedRatio(float ratio)
    {
        fpsController.walkSpeed *= ratio;
        fpsController.runSpeed *= ratio;
    }
}
