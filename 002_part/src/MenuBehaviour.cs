/*
 * Shows or hides the menu panel and sets Time.timeScale to 1 to run the game or 0 to freeze it for
 * start, pause and resume, and can quit the application.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class MenuBehaviour : MonoBehaviour
{
    [SerializeField] private GameObject menuUI;                     // Panneau du menu, caché pendant la partie

    public void StartGame()
    {
        menuUI.SetActive(false);
        Time.timeScale = 1f;
        
        Debug.Log("Game is started");
    }
    
    public void PauseGame()
    {
        menuUI.SetActive(true);
        // At 0, time-scaled updates and motion driven by deltaTime stop.
        Time.timeScale = 0f;
        
        Debug.Log("Game is paused");
    }

    public void ResumeGame()
    {
        menuUI.SetActive(false);
        Time.timeScale = 1f;
        
        Debug.Log("Game is resumed");
    }
    
    public void QuitGame()
    {
        Debug.Log("Game is quit");
        
        // This has no effect in the editor.
        Application.Quit();
    }
}
