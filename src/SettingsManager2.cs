/*
 * Keeps the game's graphics, audio, notification and key-binding settings in PlayerPrefs and
 * mirrors them into the settings UI and into Unity's runtime state. One instance survives scene
 * loads. Start wires the buttons and fields, fills the default bindings and then loads every
 * stored value. Quality and FPS edits are saved by their own listeners as soon as they happen.
 * Audio, notification and binding changes live only in GameObject active flags,
 * AudioListener.volume, icon sprites and the key map until SaveAllSettings writes them. Rebinding
 * runs through a coroutine that polls every KeyCode once per frame, and other scripts read
 * notification flags and bindings through the public getters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Settings controller reached through the static Instance; every UI reference below is optional
/// and checked for null before use.
/// </summary>
public class SettingsManager2 : MonoBehaviour
{
    [Header("=== GRAPHICS SETTINGS ===")]
    [Tooltip("Kalite seviyesi dropdown menüsü")]
    public TMP_Dropdown qualityDropdown;
    
    [Tooltip("FPS limit input field")]
    public TMP_InputField fpsLimitInput;
    
    [Header("=== AUDIO SETTINGS ===")]
    [Tooltip("Arka plan müziği için GameObject")]
    public GameObject backgroundMusicObject;
    
    [Tooltip("UI Audio Manager için GameObject")]
    public GameObject uiAudioManagerObject;
    
    [Tooltip("Arka plan müziği butonu")]
    public Button bgMusicButton;
    
    [Tooltip("Arka plan müziği buton icon")]
    public Image bgMusicIcon;
    
    [Tooltip("Buton klik sesi butonu")]
    public Button clickSoundButton;
    
    [Tooltip("Buton klik sesi icon")]
    public Image clickSoundIcon;
    
    [Tooltip("Oyun sesleri butonu")]
    public Button gameSoundsButton;
    
    [Tooltip("Oyun sesleri icon")]
    public Image gameSoundsIcon;
    
    [Header("Audio Icons")]
    public Sprite audioOnIcon;
    /// <summary>
    /// Both toggle icons are picked from this pair; the active flag of the matching object, or the
    /// listener volume, is what holds the actual audio state.
    /// </summary>
    public Sprite audioOffIcon;
    
    [Header("=== NOTIFICATION SETTINGS ===")]
    [Tooltip("Sistem bildirimleri butonu")]
    public Button systemNotificationsButton;
    
    [Tooltip("Sistem bildirimleri icon")]
    public Image systemNotificationsIcon;
    
    [Tooltip("İpucu bildirimleri butonu")]
    public Button tipNotificationsButton;
    
    [Tooltip("İpucu bildirimleri icon")]
    public Image tipNotificationsIcon;
    
    [Tooltip("Görev bildirimleri butonu")]
    public Button questNotificationsButton;
    
    [Tooltip("Görev bildirimleri icon")]
    public Image questNotificationsIcon;
    
    [Header("Notification Icons")]
    public Sprite notificationOnIcon;
    /// <summary>
    /// Notification on/off state is stored only as which of these two sprites an icon shows,
    /// compared by reference, so the two must be different assets for the state to be told apart.
    /// </summary>
    public Sprite notificationOffIcon;
    
    [Header("=== CONTROL SETTINGS ===")]
    [Tooltip("İleri hareket tuşu text")]
    public TMP_InputField forwardKeyText;
    
    [Tooltip("Geri hareket tuşu text")]
    public TMP_InputField backwardKeyText;
    
    [Tooltip("Sola hareket tuşu text")]
    public TMP_InputField leftKeyText;
    
    [Tooltip("Sağa hareket tuşu text")]
    public TMP_InputField rightKeyText;
    
    [Tooltip("Zıplama tuşu text")]
    public TMP_InputField jumpKeyText;
    
    [Tooltip("Eğilme tuşu text")]
    public TMP_InputField crouchKeyText;
    
    [Tooltip("Tuş atama paneli")]
    public GameObject keyAssignmentPanel;
    
    [Tooltip("Tuş atama bilgi text")]
    public TMP_Text keyAssignmentInfoText;
    
    // Available quality levels
    private readonly string[] qualityLevels = { "Düşük", "Orta", "Yüksek", "Ultra" };
    
    // Control settings
    private string currentKeyToChange = "";
    private KeyCode waitingForKey;
    /// <summary>
    /// Maps the six control names ("Forward", "Backward", "Left", "Right", "Jump", "Crouch") to
    /// keys; UpdateControlKeyTexts and SaveControlSettings index all six directly, so
    /// InitializeControlSettings must fill the map before either runs.
    /// </summary>
    private Dictionary<string, KeyCode> controlKeys = new Dictionary<string, KeyCode>();
    
    // PlayerPrefs keys
    private const string QUALITY_KEY = "SETTINGS_Quality";
    private const string FPS_LIMIT_KEY = "SETTINGS_FPSLimit";
    private const string BG_MUSIC_KEY = "SETTINGS_BGMusic";
    private const string CLICK_SOUND_KEY = "SETTINGS_ClickSound";
    private const string GAME_SOUNDS_KEY = "SETTINGS_GameSounds";
    private const string SYSTEM_NOTIF_KEY = "SETTINGS_SystemNotifications";
    private const string TIP_NOTIF_KEY = "SETTINGS_TipNotifications";
    private const string QUEST_NOTIF_KEY = "SETTINGS_QuestNotifications";
    private const string FORWARD_KEY = "SETTINGS_ForwardKey";
    private const string BACKWARD_KEY = "SETTINGS_BackwardKey";
    private const string LEFT_KEY = "SETTINGS_LeftKey";
    private const string RIGHT_KEY = "SETTINGS_RightKey";
    private const string JUMP_KEY = "SETTINGS_JumpKey";
    private const string CROUCH_KEY = "SETTINGS_CrouchKey";
    
    // Default values
    private const int DEFAULT_QUALITY = 1; // Orta
    /// <summary>
    /// Also used as the fallback when the FPS field holds text that is not a whole number.
    /// </summary>
    private const int DEFAULT_FPS = 60;
    /// <summary>
    /// Booleans are stored as ints where only 1 reads as on; any other stored value, such as 0 or
    /// 2, reads as off.
    /// </summary>
    private const int DEFAULT_ENABLED = 1;
    
    /// <summary>
    /// Set by the first instance to wake and read by other scripts; later instances never replace
    /// it.
    /// </summary>
    public static SettingsManager2 Instance { get; private set; }
    
    private void Awake()
    {
        // The first instance keeps itself across scene loads; any later one, for example from
        // reloading a scene that contains this object, destroys its own GameObject.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    
    /// <summary>
    /// Order matters: the key map must be filled before LoadAllSettings reaches
    /// UpdateControlKeyTexts, and the dropdown options must exist before the loaded index is shown.
    /// </summary>
    private void Start()
    {
        InitializeGraphicsSettings();
        InitializeAudioSettings();
        InitializeNotificationSettings();
        InitializeControlSettings();
        SetupEventListeners();
        LoadAllSettings();
    }
    
    private void InitializeGraphicsSettings()
    {
        if (qualityDropdown != null)
        {
            // Options are rebuilt from qualityLevels, so dropdown index 0–3 is passed straight
            // through as the QualitySettings level index.
            qualityDropdown.ClearOptions();
            var options = new List<string>(qualityLevels);
            qualityDropdown.AddOptions(options);
            qualityDropdown.RefreshShownValue();
        }
    }
    
    private void InitializeAudioSettings()
    {
        // Toggle buttonların click event'lerini ayarla
        if (bgMusicButton != null)
            bgMusicButton.onClick.AddListener(() => ToggleAudioSetting("BGMusic"));
            
        if (clickSoundButton != null)
            clickSoundButton.onClick.AddListener(() => ToggleAudioSetting("ClickSound"));
            
        if (gameSoundsButton != null)
            gameSoundsButton.onClick.AddListener(() => ToggleAudioSetting("GameSounds"));
    }
    
    private void InitializeNotificationSettings()
    {
        // Toggle buttonların click event'lerini ayarla
        if (systemNotificationsButton != null)
            systemNotificationsButton.onClick.AddListener(() => ToggleNotificationSetting("System"));
            
        if (tipNotificationsButton != null)
            tipNotificationsButton.onClick.AddListener(() => ToggleNotificationSetting("Tip"));
            
        if (questNotificationsButton != null)
            questNotificationsButton.onClick.AddListener(() => ToggleNotificationSetting("Quest"));
    }
    
    private void InitializeControlSettings()
    {
        // Varsayılan kontrol tuşları
        controlKeys["Forward"] = KeyCode.W;
        controlKeys["Backward"] = KeyCode.S;
        controlKeys["Left"] = KeyCode.A;
        controlKeys["Right"] = KeyCode.D;
        controlKeys["Jump"] = KeyCode.Space;
        controlKeys["Crouch"] = KeyCode.LeftControl;
    }
    
    private void SetupEventListeners()
    {
        if (qualityDropdown != null)
            qualityDropdown.onValueChanged.AddListener(OnQualityChanged);
            
        if (fpsLimitInput != null)
            fpsLimitInput.onEndEdit.AddListener(OnFPSLimitChanged);
    }
    
    private void LoadAllSettings()
    {
        LoadGraphicsSettings();
        LoadAudioSettings();
        LoadNotificationSettings();
        LoadControlSettings();
    }
    
    private void LoadGraphicsSettings()
    {
        // Kaliteyi yükle
        int qualityIndex = PlayerPrefs.GetInt(QUALITY_KEY, DEFAULT_QUALITY);
        // A stored index outside the four names is pulled into range, e.g. a stored 7 becomes 3
        // and -1 becomes 0.
        qualityIndex = Mathf.Clamp(qualityIndex, 0, qualityLevels.Length - 1);
        QualitySettings.SetQualityLevel(qualityIndex);
        
        if (qualityDropdown != null)
        {
            // Without notify, showing the loaded value does not fire OnQualityChanged, so loading
            // does not re-save or log.
            qualityDropdown.SetValueWithoutNotify(qualityIndex);
            qualityDropdown.RefreshShownValue();
        }
        
        // FPS limitini yükle
        int fpsLimit = PlayerPrefs.GetInt(FPS_LIMIT_KEY, DEFAULT_FPS);
        // On first run the default is written back so the key exists from then on.
        if (!PlayerPrefs.HasKey(FPS_LIMIT_KEY))
        {
            PlayerPrefs.SetInt(FPS_LIMIT_KEY, DEFAULT_FPS);
            PlayerPrefs.Save();
        }
        // Unity ignores targetFrameRate while vSync is on, so vSync is turned off before the limit
        // is applied.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = fpsLimit;
        
        if (fpsLimitInput != null)
            fpsLimitInput.text = fpsLimit.ToString();
    }
    
    private void LoadAudioSettings()
    {
        // A missing key yields DEFAULT_ENABLED (1), so every audio channel starts on.
        bool bgMusic = PlayerPrefs.GetInt(BG_MUSIC_KEY, DEFAULT_ENABLED) == 1;
        UpdateAudioObjectState(backgroundMusicObject, bgMusic);
        UpdateIconState(bgMusicIcon, bgMusic, audioOnIcon, audioOffIcon);
        
        bool clickSound = PlayerPrefs.GetInt(CLICK_SOUND_KEY, DEFAULT_ENABLED) == 1;
        UpdateAudioObjectState(uiAudioManagerObject, clickSound);
        UpdateIconState(clickSoundIcon, clickSound, audioOnIcon, audioOffIcon);
        
        bool gameSounds = PlayerPrefs.GetInt(GAME_SOUNDS_KEY, DEFAULT_ENABLED) == 1;
        // AudioListener.volume is global, so this switch mutes everything the listener hears,
        // including the music object's audio.
        AudioListener.volume = gameSounds ? 1f : 0f;
        UpdateIconState(gameSoundsIcon, gameSounds, audioOnIcon, audioOffIcon);
    }
    
    private void LoadNotificationSettings()
    {
        bool systemNotifications = PlayerPrefs.GetInt(SYSTEM_NOTIF_KEY, DEFAULT_ENABLED) == 1;
        UpdateIconState(systemNotificationsIcon, systemNotifications, notificationOnIcon, notificationOffIcon);
        
        bool tipNotifications = PlayerPrefs.GetInt(TIP_NOTIF_KEY, DEFAULT_ENABLED) == 1;
        UpdateIconState(tipNotificationsIcon, tipNotifications, notificationOnIcon, notificationOffIcon);
        
        bool questNotifications = PlayerPrefs.GetInt(QUEST_NOTIF_KEY, DEFAULT_ENABLED) == 1;
        UpdateIconState(questNotificationsIcon, questNotifications, notificationOnIcon, notificationOffIcon);
    }
    
    private void LoadControlSettings()
    {
        controlKeys["Forward"] = (KeyCode)PlayerPrefs.GetInt(FORWARD_KEY, (int)KeyCode.W);
        controlKeys["Backward"] = (KeyCode)PlayerPrefs.GetInt(BACKWARD_KEY, (int)KeyCode.S);
        controlKeys["Left"] = (KeyCode)PlayerPrefs.GetInt(LEFT_KEY, (int)KeyCode.A);
        controlKeys["Right"] = (KeyCode)PlayerPrefs.GetInt(RIGHT_KEY, (int)KeyCode.D);
        controlKeys["Jump"] = (KeyCode)PlayerPrefs.GetInt(JUMP_KEY, (int)KeyCode.Space);
        controlKeys["Crouch"] = (KeyCode)PlayerPrefs.GetInt(CROUCH_KEY, (int)KeyCode.LeftControl);
        
        UpdateControlKeyTexts();
    }
    
    /// <summary>
    /// Writes the live state (object flags, listener volume, icon sprites, key map) rather than any
    /// cached values, then flushes to disk and shows a confirmation if a MenuManager exists.
    /// </summary>
    public void SaveAllSettings()
    {
        SaveGraphicsSettings();
        SaveAudioSettings();
        SaveNotificationSettings();
        SaveControlSettings();
        
        PlayerPrefs.Save();
        
        if (MenuManager.Instance != null)
            MenuManager.Instance.ShowNotification("Ayarlar başarıyla kaydedildi!", MenuManager.NotificationType.System);
    }
    
    private void SaveGraphicsSettings()
    {
        // The quality index is normally already saved by OnQualityChanged; this rewrite keeps it
        // in step with the dropdown.
        if (qualityDropdown != null)
            PlayerPrefs.SetInt(QUALITY_KEY, qualityDropdown.value);
            
        // If the field does not parse, the previously stored FPS value is left untouched.
        if (fpsLimitInput != null && int.TryParse(fpsLimitInput.text, out int fpsLimit))
            PlayerPrefs.SetInt(FPS_LIMIT_KEY, fpsLimit);
    }
    
    private void SaveAudioSettings()
    {
        // A missing audio object is saved as off (0), so the next load reads it as disabled.
        PlayerPrefs.SetInt(BG_MUSIC_KEY, backgroundMusicObject != null && backgroundMusicObject.activeSelf ? 1 : 0);
        PlayerPrefs.SetInt(CLICK_SOUND_KEY, uiAudioManagerObject != null && uiAudioManagerObject.activeSelf ? 1 : 0);
        // Any positive volume counts as on.
        PlayerPrefs.SetInt(GAME_SOUNDS_KEY, AudioListener.volume > 0 ? 1 : 0);
    }
    
    /// <summary>
    /// Reads each state back from the icon sprite; a null icon yields false, so that setting is
    /// saved as off.
    /// </summary>
    private void SaveNotificationSettings()
    {
        // Bildirimlerin durumu icon'lara göre belirlenir
        PlayerPrefs.SetInt(SYSTEM_NOTIF_KEY, GetNotificationState("System") ? 1 : 0);
        PlayerPrefs.SetInt(TIP_NOTIF_KEY, GetNotificationState("Tip") ? 1 : 0);
        PlayerPrefs.SetInt(QUEST_NOTIF_KEY, GetNotificationState("Quest") ? 1 : 0);
    }
    
    private void SaveControlSettings()
    {
        // Enum values are stored as their int codes and cast back in LoadControlSettings.
        PlayerPrefs.SetInt(FORWARD_KEY, (int)controlKeys["Forward"]);
        PlayerPrefs.SetInt(BACKWARD_KEY, (int)controlKeys["Backward"]);
        PlayerPrefs.SetInt(LEFT_KEY, (int)controlKeys["Left"]);
        PlayerPrefs.SetInt(RIGHT_KEY, (int)controlKeys["Right"]);
        PlayerPrefs.SetInt(JUMP_KEY, (int)controlKeys["Jump"]);
        PlayerPrefs.SetInt(CROUCH_KEY, (int)controlKeys["Crouch"]);
    }
    
    /// <summary>
    /// Applied and flushed to PlayerPrefs at once, unlike the toggle buttons, which wait for
    /// SaveAllSettings.
    /// </summary>
    private void OnQualityChanged(int index)
    {
        QualitySettings.SetQualityLevel(index);
        PlayerPrefs.SetInt(QUALITY_KEY, index);
        PlayerPrefs.Save();
        Debug.Log($"Kalite seviyesi değiştirildi ve kaydedildi: {qualityLevels[index]}");
    }
    
    private void OnFPSLimitChanged(string value)
    {
        if (int.TryParse(value, out int fps))
        {
            // Out-of-range entries are pulled into 30–300 and written back to the field, e.g.
            // "500" becomes 300 and "10" becomes 30.
            fps = Mathf.Clamp(fps, 30, 300);
            fpsLimitInput.text = fps.ToString();
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = fps;
            PlayerPrefs.SetInt(FPS_LIMIT_KEY, fps);
            PlayerPrefs.Save();
            Debug.Log($"FPS limit değiştirildi ve kaydedildi: {fps}");
        }
        else
        {
            // Text that is not a whole number, e.g. "" or "abc", resets the field, the frame limit
            // and the stored value to 60.
            fpsLimitInput.text = DEFAULT_FPS.ToString();
            Application.targetFrameRate = DEFAULT_FPS;
            PlayerPrefs.SetInt(FPS_LIMIT_KEY, DEFAULT_FPS);
            PlayerPrefs.Save();
        }
    }
    
    /// <summary>
    /// Dispatches on the string passed by the button listeners; an unknown string does nothing.
    /// </summary>
    private void ToggleAudioSetting(string settingType)
    {
        switch (settingType)
        {
            case "BGMusic":
                ToggleBGMusic();
                break;
            case "ClickSound":
                ToggleClickSound();
                break;
            case "GameSounds":
                ToggleGameSounds();
                break;
        }
    }
    
    private void ToggleBGMusic()
    {
        if (backgroundMusicObject != null)
        {
            // The active flag is the state: an active object is deactivated and its icon switched
            // to off, and the reverse.
            bool currentState = backgroundMusicObject.activeSelf;
            backgroundMusicObject.SetActive(!currentState);
            UpdateIconState(bgMusicIcon, !currentState, audioOnIcon, audioOffIcon);
            Debug.Log($"Arka plan müziği: {(!currentState ? "Açık" : "Kapalı")}");
        }
    }
    
    private void ToggleClickSound()
    {
        if (uiAudioManagerObject != null)
        {
            bool currentState = uiAudioManagerObject.activeSelf;
            uiAudioManagerObject.SetActive(!currentState);
            UpdateIconState(clickSoundIcon, !currentState, audioOnIcon, audioOffIcon);
            Debug.Log($"Klik sesi: {(!currentState ? "Açık" : "Kapalı")}");
        }
    }
    
    private void ToggleGameSounds()
    {
        // Treats any positive volume as on, so a partial volume set elsewhere (e.g. 0.5) toggles
        // to 0, and turning back on always restores 1.
        bool currentState = AudioListener.volume > 0;
        AudioListener.volume = currentState ? 0f : 1f;
        UpdateIconState(gameSoundsIcon, !currentState, audioOnIcon, audioOffIcon);
        Debug.Log($"Oyun sesleri: {(!currentState ? "Açık" : "Kapalı")}");
    }
    
    private void ToggleNotificationSetting(string notificationType)
    {
        Image targetIcon = null;
        
        switch (notificationType)
        {
            case "System":
                targetIcon = systemNotificationsIcon;
                break;
            case "Tip":
                targetIcon = tipNotificationsIcon;
                break;
            case "Quest":
                targetIcon = questNotificationsIcon;
                break;
        }
        
        if (targetIcon != null)
        {
            // Only the exact off sprite counts as off; an icon showing the on sprite, or any other
            // sprite, flips to off.
            bool newState = targetIcon.sprite == notificationOffIcon;
            UpdateIconState(targetIcon, newState, notificationOnIcon, notificationOffIcon);
            Debug.Log($"{notificationType} bildirimleri: {(newState ? "Açık" : "Kapalı")}");
        }
    }
    
    private bool GetNotificationState(string notificationType)
    {
        Image targetIcon = null;
        
        switch (notificationType)
        {
            case "System":
                targetIcon = systemNotificationsIcon;
                break;
            case "Tip":
                targetIcon = tipNotificationsIcon;
                break;
            case "Quest":
                targetIcon = questNotificationsIcon;
                break;
        }
        
        // A null icon or an unknown type name reads as disabled.
        return targetIcon != null && targetIcon.sprite == notificationOnIcon;
    }
    
    // Kontrol tuşu atama sistemi
    public void StartKeyAssignment(string keyName)
    {
        // Remembers which control is being rebound; WaitForKeyPress uses it once a key is pressed.
        currentKeyToChange = keyName;
        
        if (keyAssignmentPanel != null)
            keyAssignmentPanel.SetActive(true);
            
        if (keyAssignmentInfoText != null)
            keyAssignmentInfoText.text = $"{GetKeyDisplayName(keyName)} için yeni tuşa basın...";
            
        // Polling continues every frame until a key is accepted or Escape cancels it.
        StartCoroutine(WaitForKeyPress());
    }
    
    private System.Collections.IEnumerator WaitForKeyPress()
    {
        // Input.GetKeyDown is true only in the frame the key went down, so waiting one frame keeps
        // any key that was pressed in the frame this started from being caught.
        yield return null; // Bir frame bekle
        
        bool keyPressed = false;
        
        while (!keyPressed)
        {
            // Every KeyCode value is checked each frame; if several keys go down in the same
            // frame, the first one in enum order is taken.
            foreach (KeyCode keyCode in System.Enum.GetValues(typeof(KeyCode)))
            {
                if (Input.GetKeyDown(keyCode))
                {
                    // ESC tuşu iptal
                    if (keyCode == KeyCode.Escape)
                    {
                        // Stops every coroutine on this component, this one included, and hides
                        // the panel; yield break ends the iterator right away.
                        CancelKeyAssignment();
                        yield break;
                    }
                    
                    // Mouse tuşlarını reddet
                    if (keyCode >= KeyCode.Mouse0 && keyCode <= KeyCode.Mouse6)
                        continue;
                    
                    // The wait ends after this call whether or not AssignKey accepts the key, and
                    // the panel is then hidden below.
                    AssignKey(currentKeyToChange, keyCode);
                    keyPressed = true;
                    break;
                }
            }
            
            yield return null;
        }
        
        if (keyAssignmentPanel != null)
            keyAssignmentPanel.SetActive(false);
    }
    
    public void CancelKeyAssignment()
    {
        // Stops every coroutine started by this component, not only the key wait.
        StopAllCoroutines();
        currentKeyToChange = "";
        
        if (keyAssignmentPanel != null)
            keyAssignmentPanel.SetActive(false);
    }
    
    private void AssignKey(string keyName, KeyCode newKey)
    {
        // Eğer bu tuş zaten başka bir kontrol için kullanılıyorsa, iptal et
        foreach (var kvp in controlKeys)
        {
            // A key already bound to another control is refused with a notice and the map is left
            // unchanged, e.g. with Jump on Space, binding Space to Forward is refused; rebinding a
            // control to its own key passes.
            if (kvp.Value == newKey && kvp.Key != keyName)
            {
                if (MenuManager.Instance != null)
                    MenuManager.Instance.ShowNotification($"Bu tuş zaten {GetKeyDisplayName(kvp.Key)} için kullanılıyor!", MenuManager.NotificationType.System);
                return;
            }
        }
        
        // The new binding is only in memory until SaveAllSettings writes it.
        controlKeys[keyName] = newKey;
        UpdateControlKeyTexts();
        
        Debug.Log($"{keyName} tuşu {newKey} olarak atandı");
    }
    
    private void UpdateControlKeyTexts()
    {
        // Labels show the KeyCode enum name, e.g. "LeftControl" or "Space".
        if (forwardKeyText != null) forwardKeyText.text = controlKeys["Forward"].ToString();
        if (backwardKeyText != null) backwardKeyText.text = controlKeys["Backward"].ToString();
        if (leftKeyText != null) leftKeyText.text = controlKeys["Left"].ToString();
        if (rightKeyText != null) rightKeyText.text = controlKeys["Right"].ToString();
        if (jumpKeyText != null) jumpKeyText.text = controlKeys["Jump"].ToString();
        if (crouchKeyText != null) crouchKeyText.text = controlKeys["Crouch"].ToString();
    }
    
    private string GetKeyDisplayName(string keyName)
    {
        switch(keyName)
        {
            case "Forward": return "İleri";
            case "Backward": return "Geri";
            case "Left": return "Sola";
            case "Right": return "Sağa";
            case "Jump": return "Zıpla";
            case "Crouch": return "Eğil";
            // Names outside the six controls are shown unchanged.
            default: return keyName;
        }
    }
    
    // Helper methods
    private void UpdateAudioObjectState(GameObject audioObject, bool enabled)
    {
        if (audioObject != null)
        {
            audioObject.SetActive(enabled);
        }
    }
    
    private void UpdateIconState(Image icon, bool enabled, Sprite onIcon, Sprite offIcon)
    {
        if (icon != null)
        {
            // A null icon is skipped, so that setting has no visible state.
            icon.sprite = enabled ? onIcon : offIcon;
        }
    }
    
    // Public methods for other scripts
    public bool AreSystemNotificationsEnabled()
    {
        // Reads the saved value, not the icon, so an unsaved toggle is not reflected until
        // SaveAllSettings runs.
        return PlayerPrefs.GetInt(SYSTEM_NOTIF_KEY, DEFAULT_ENABLED) == 1;
    }
    
    public bool AreTipNotificationsEnabled()
    {
        return PlayerPrefs.GetInt(TIP_NOTIF_KEY, DEFAULT_ENABLED) == 1;
    }
    
    public bool AreQuestNotificationsEnabled()
    {
        return PlayerPrefs.GetInt(QUEST_NOTIF_KEY, DEFAULT_ENABLED) == 1;
    }
    
    public KeyCode GetControlKey(string keyName)
    {
        // A name that is not one of the six controls returns KeyCode.None.
        return controlKeys.ContainsKey(keyName) ? controlKeys[keyName] : KeyCode.None;
    }
    
    /// <summary>
    /// Writes every default, flushes, then reloads so the UI, quality level, frame limit, audio
    /// objects, listener volume, icons and key map all show the defaults at once.
    /// </summary>
    public void ResetToDefaults()
    {
        PlayerPrefs.SetInt(QUALITY_KEY, DEFAULT_QUALITY);
        PlayerPrefs.SetInt(FPS_LIMIT_KEY, DEFAULT_FPS);
        PlayerPrefs.SetInt(BG_MUSIC_KEY, DEFAULT_ENABLED);
        PlayerPrefs.SetInt(CLICK_SOUND_KEY, DEFAULT_ENABLED);
        PlayerPrefs.SetInt(GAME_SOUNDS_KEY, DEFAULT_ENABLED);
        PlayerPrefs.SetInt(SYSTEM_NOTIF_KEY, DEFAULT_ENABLED);
        PlayerPrefs.SetInt(TIP_NOTIF_KEY, DEFAULT_ENABLED);
        PlayerPrefs.SetInt(QUEST_NOTIF_KEY, DEFAULT_ENABLED);
        PlayerPrefs.SetInt(FORWARD_KEY, (int)KeyCode.W);
        PlayerPrefs.SetInt(BACKWARD_KEY, (int)KeyCode.S);
        PlayerPrefs.SetInt(LEFT_KEY, (int)KeyCode.A);
        PlayerPrefs.SetInt(RIGHT_KEY, (int)KeyCode.D);
        PlayerPrefs.SetInt(JUMP_KEY, (int)KeyCode.Space);
        PlayerPrefs.SetInt(CROUCH_KEY, (int)KeyCode.LeftControl);
        
        PlayerPrefs.Save();
        LoadAllSettings();
        
        if (MenuManager.Instance != null)
            MenuManager.Instance.ShowNotification("Ayarlar varsayılana döndürüldü!", MenuManager.NotificationType.System);
    }
}
