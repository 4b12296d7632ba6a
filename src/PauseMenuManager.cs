/*
 * Toggles a pause state with Escape. Opening shows the pause panel, hides the crosshair, freezes
 * Time.timeScale and frees the cursor, and ResumeGame reverses each of these steps. The settings
 * and how-to-play sub-panels sit over the pause panel, and the public methods serve as UI button
 * targets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenuManager : MonoBehaviour
{
    [Header("Main Panels")]
    [SerializeField] private GameObject pauseMenu;
    [SerializeField] private GameObject settingsPanel;
    [SerializeField] private GameObject howToPlayPanel;

    [Header("UI Extras")]
    [SerializeField] private GameObject crosshair;

    /// <summary>
    /// Tracks the pause state apart from panel visibility; HandleEscapeInput uses this flag, not
    /// pauseMenu.activeSelf, to choose between resuming and opening.
    /// </summary>
    private bool isPaused = false;

    private void Awake()
    {
        ValidateReferences();
    }

    private void Start()
    {
        CloseAllMenus();
        ResumeTime(); // Oyun başlarken zaman akışı devam etmeli
    }

    private void Update()
    {
        // Sadece bu manager'ın sorumlu olduğu UI tuşlarını dinle
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HandleEscapeInput();
        }
    }

    /// <summary>
    /// If a sub-panel is open, Escape closes it and the game stays paused; only a second press with
    /// no sub-panel showing resumes.
    /// </summary>
    private void HandleEscapeInput()
    {
        if (settingsPanel.activeSelf || howToPlayPanel.activeSelf)
        {
            CloseSubPanels();
        }
        else if (isPaused)
        {
            ResumeGame();
        }
        else
        {
            OpenPauseMenu();
        }
    }

    private void OpenPauseMenu()
    {
        pauseMenu.SetActive(true);
        SetCrosshair(false);
        PauseTime();
        isPaused = true;
        UnlockCursor();
    }

    public void ResumeGame()
    {
        CloseAllMenus();
        SetCrosshair(true);
        ResumeTime();
        isPaused = false;
        LockCursor();
    }

    public void OpenSettings()
    {
        settingsPanel.SetActive(true);
        howToPlayPanel.SetActive(false);
    }

    public void OpenHowToPlay()
    {
        howToPlayPanel.SetActive(true);
        settingsPanel.SetActive(false);
    }

    public void CloseSubPanels()
    {
        settingsPanel.SetActive(false);
        howToPlayPanel.SetActive(false);
    }

    /// <summary>
    /// Only flushes PlayerPrefs values that were already set elsewhere to disk; it records no game
    /// state of its own.
    /// </summary>
    public void SaveGame()
    {
        PlayerPrefs.Save();
        Debug.Log("Oyun kaydedildi.");
    }

    public void SaveAndExit()
    {
        SaveGame();
        // Time.timeScale is global and survives scene loads, so without this reset the main menu
        // would start frozen at 0.
        ResumeTime(); // Çıkmadan önce zamanı geri açmalıyız
        SceneManager.LoadScene("MainMenu");
    }

    private void CloseAllMenus()
    {
        pauseMenu.SetActive(false);
        settingsPanel.SetActive(false);
        howToPlayPanel.SetActive(false);
    }

    private void PauseTime() => Time.timeScale = 0f;
    private void ResumeTime() => Time.timeScale = 1f;

    private void SetCrosshair(bool state)
    {
        if (crosshair != null) crosshair.SetActive(state);
    }

    private void LockCursor()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    private void UnlockCursor()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    /// <summary>
    /// Missing references are only logged; the component keeps running afterwards.
    /// </summary>
    private void ValidateReferences()
    {
        if (pauseMenu == null) Debug.LogError("PauseMenu atanmadı!");
        if (settingsPanel == null) Debug.LogError("SettingsPanel atanmadı!");
        if (howToPlayPanel == null) Debug.LogError("HowToPlayPanel atanmadı!");
    }
}
