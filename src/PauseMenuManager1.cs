/*
 * Toggles a pause menu with Escape. If a settings or how-to-play panel is open, Escape closes it;
 * otherwise it flips between paused and playing. Pausing sets timeScale to 0, which the player
 * controller checks, hides the crosshair and frees the cursor. Resuming reverses all of that.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenuManager1 : MonoBehaviour
{
    [Header("Main Panels")]
    [SerializeField] private GameObject pauseMenu;
    [SerializeField] private GameObject settingsPanel;
    [SerializeField] private GameObject howToPlayPanel;
    
    [Header("UI Extras")]
    [SerializeField] private GameObject crosshair;

    /// <summary>
    /// True only while the pause screen is open; it is set by OpenPauseMenu and cleared by
    /// ResumeGame.
    /// </summary>
    private bool isPaused = false;

    private void Awake()
    {
        // Only logs missing panels; later calls still use them as they are.
        ValidateReferences();
    }

    private void Start()
    {
        CloseAllMenus();
        // Forces timeScale to 1 so the scene starts unpaused whatever value carried over; the
        // cursor is left unchanged here.
        ResumeTime();
    }

    private void Update()
    {
        // Oyun oynanırken ESC tuşu yakalama
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HandleEscapeInput();
        }
    }

    // ESC tuşuna basıldığında ne yapılacağını belirler
    private void HandleEscapeInput()
    {
        // Sub-panels are checked first, so Escape from Settings returns to the pause screen
        // instead of resuming the game.
        if (settingsPanel.activeSelf || howToPlayPanel.activeSelf)
        {
            // Alt panellerdeyken -> Alt panelleri kapat
            CloseSubPanels();
        }
        else if (isPaused)
        {
            // Duraklatma ekranındayken -> Oyuna devam et
            ResumeGame();
        }
        else
        {
            // Oyun oynanırken -> Duraklatma ekranını aç
            OpenPauseMenu();
        }
    }

    // --- ACTIONS ---

    private void OpenPauseMenu()
    {
        pauseMenu.SetActive(true);
        SetCrosshair(false);
        PauseTime();
        isPaused = true;
        
        // İMLECİ SERBEST BIRAK (Arayüz için gerekli)
        UnlockCursor();
    }

    public void ResumeGame()
    {
        CloseAllMenus();
        SetCrosshair(true);
        ResumeTime();
        isPaused = false;
        
        // İMLECİ TEKRAR KİLİTLE (FPS oynayabilmek için)
        LockCursor();
    }

    public void OpenSettings()
    {
        settingsPanel.SetActive(true);
        // Opening one sub-panel closes the other, so at most one is ever shown.
        howToPlayPanel.SetActive(false); // Nasıl oynanır açıksa kapat
    }

    public void OpenHowToPlay()
    {
        howToPlayPanel.SetActive(true);
        settingsPanel.SetActive(false); // Ayarlar açıksa kapat
    }

    public void CloseSubPanels()
    {
        settingsPanel.SetActive(false);
        howToPlayPanel.SetActive(false);
    }

    public void SaveGame()
    {
        // Writes modified PlayerPrefs to disk; no other game state is saved here.
        PlayerPrefs.Save();
        Debug.Log("Oyun kaydedildi.");
    }

    public void SaveAndExit()
    {
        SaveGame();
        // timeScale persists across scene loads, so it is reset before loading or MainMenu would
        // start frozen.
        ResumeTime();
        SceneManager.LoadScene("MainMenu");
    }

    // --- HELPER METHODS ---

    private void CloseAllMenus()
    {
        pauseMenu.SetActive(false);
        settingsPanel.SetActive(false);
        howToPlayPanel.SetActive(false);
    }

    /// <summary>
    /// A timeScale of 0 makes deltaTime zero and triggers the early return in the player
    /// controller's Update.
    /// </summary>
    private void PauseTime() => Time.timeScale = 0f;
    private void ResumeTime() => Time.timeScale = 1f;

    private void SetCrosshair(bool state)
    {
        // The crosshair is optional and is not checked in ValidateReferences.
        if (crosshair != null)
            crosshair.SetActive(state);
    }

    private void LockCursor()
    {
        UnityEngine.Cursor.lockState = CursorLockMode.Locked;
        UnityEngine.Cursor.visible = false;
    }

    private void UnlockCursor()
    {
        UnityEngine.Cursor.lockState = CursorLockMode.None;
        UnityEngine.Cursor.visible = true;
    }

    private void ValidateReferences()
    {
        if (pauseMenu == null) Debug.LogError("PauseMenu atanmadı!");
        if (settingsPanel == null) Debug.LogError("SettingsPanel atanmadı!");
        if (howToPlayPanel == null) Debug.LogError("HowToPlayPanel atanmadı!");
    }
}
