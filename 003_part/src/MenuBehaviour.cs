using UnityEngine;
using TMPro;
/// <summary>
/// Shows the menu and freezes time at launch, then toggles pause with Escape once a run has
/// started.
/// </summary>
public class MenuBehaviour : MonoBehaviour
{
    [Header("Menus")]
    [SerializeField] private GameObject menuPanel;
    [SerializeField] private GameObject gameUI;
    [SerializeField] private TextMeshProUGUI startButtonText;

    /// <summary>
    /// Both start true so the first frame shows the start menu with time frozen.
    /// </summary>
    private bool enPause = true;
    private bool main = true;

    private void Start()
    {
        if (main)
        {
            ShowMenu();
            Time.timeScale = 0f;
        }
        else
        {
            HideMenu();
        }
    }

    private void Update()
    {
        // Escape is ignored until StartGame has cleared main, so it cannot skip the start menu.
        if (!main && Input.GetKeyDown(KeyCode.Escape))
        {
            if (enPause)
                ResumeGame();
            else
                PauseGame();
        }
    }

    public void StartGame()
    {
        main = false;
        enPause = false;
        HideMenu();
        Time.timeScale = 1f;
    }

    public void PauseGame()
    {
        enPause = true;
        ShowMenu();
        Time.timeScale = 0f;
    }

    public void ResumeGame()
    {
        enPause = false;
        HideMenu();
        Time.timeScale = 1f;
    }

    /// <summary>
    /// The editor line is compiled only inside the editor, since UnityEditor is not available in
    /// player builds.
    /// </summary>
    public void QuitGame()
    {
        Application.Quit();
        #if UNITY_EDITOR
        UnityEditor.EditorApplication.isPlaying = false;
        #endif
    }

    private void ShowMenu()
    {
        if (menuPanel != null) menuPanel.SetActive(true);
        if (gameUI != null) gameUI.SetActive(false);

        if (startButtonText != null)
        {
            // The same button reads as start before the first run and as resume afterwards.
            startButtonText.text = main ? "COURIR!" : "REPRENDRE";
        }
    }

    private void HideMenu()
    {
        if (menuPanel != null) menuPanel.SetActive(false);
        if (gameUI != null) gameUI.SetActive(true);
    }
}
