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
    /// Slows the whole game: the slow-mask ratio becomes the time scale, and 1 brings it back.
    /// </summary>
    public void SetSpeedRatio(float ratio)
    {
        Time.timeScale = ratio;
    }
}
