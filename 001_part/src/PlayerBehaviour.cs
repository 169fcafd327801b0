using UnityEngine;

public class PlayerBehaviour : MonoBehaviour
{
    /// <summary>
    /// Respawn goes through Die, which quits the application.
    /// </summary>
    public void Respawn()
    {
        Die();
    }

    public void Die()
    {
        // Logique pour gérer la mort du joueur
        Debug.Log("Player is dead!");
        //application quitter
        Application.Quit();

    }

    /// <summary>
    /// Accepts the slow-mask ratio but currently changes nothing.
    /// </summary>
    public void SetSpeedRatio(float ratio)
    {
    }
}
