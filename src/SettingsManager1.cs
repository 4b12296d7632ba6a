/*
 * Keeps one persistent settings object that builds the settings UI, loads saved values from
 * PlayerPrefs and applies them to quality, frame rate, audio objects, AudioListener volume and
 * notification icons. Start wires the button listeners, fills in default key bindings, then loads
 * the saved values. Quality and FPS changes are written to disk at once. Audio toggles,
 * notification toggles and key rebinding only change live state until SaveAllSettings reads that
 * state back and stores it. Notification flags have no field of their own; the icon sprites hold
 * them. Other scripts query bindings and notification flags through the static Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using System.Collections.Generic;

public class SettingsManager1 : MonoBehaviour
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
    
    // Başlangıç değerleri
    private readonly string[] qualityLevels = { "Düşük", "Orta", "Yüksek", "Ultra" };
    private KeyCode waitingForKey = KeyCode.None;
    /// <summary>
    /// Holds the action name, such as "Forward" or "Jump", that is being rebound between
    /// StartKeyAssignment and the coroutine's AssignKey call; it is cleared on cancel.
    /// </summary>
    private string currentKeyToChange = "";
    
    // PlayerPrefs anahtarları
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
    
    // Varsayılan değerler
    private const int DEFAULT_QUALITY = 1;
    private const int DEFAULT_FPS = 60;
    /// <summary>
    /// 1 means enabled, so any flag that was never saved reads as on.
    /// </summary>
    private const int DEFAULT_ENABLED = 1;
    
    // Tuş haritalaması
    private Dictionary<string, KeyCode> controlKeys = new Dictionary<string, KeyCode>();
    
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys its own GameObject, so only the
    /// first survives scene loads.
    /// </summary>
    public static SettingsManager1 Instance { get; private set; }
    
    void Awake()
    {
        // Singleton pattern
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
    /// The dropdown options must exist before LoadGraphicsSettings selects an index. Listeners are
    /// attached before loading, but the load path uses SetValueWithoutNotify, so restoring the
    /// saved quality does not re-run OnQualityChanged.
    /// </summary>
    void Start()
    {
        // Tüm UI elemanlarını hazırla
        InitializeGraphicsSettings();
        InitializeAudioSettings();
        InitializeNotificationSettings();
        InitializeControlSettings();
        
        // Event listener'ları ekle
        SetupEventListeners();
        
        // Kaydedilen ayarları yükle
        LoadAllSettings();
    }
    
    #region Initialization
    /// <summary>
    /// Replaces any editor-set options with the four qualityLevels names, so a dropdown index is
    /// passed straight to QualitySettings as the quality level.
    /// </summary>
    void InitializeGraphicsSettings()
    {
        if (qualityDropdown == null) return;
        
        qualityDropdown.ClearOptions();
        List<string> options = new List<string>(qualityLevels);
        qualityDropdown.AddOptions(options);
        qualityDropdown.RefreshShownValue();
    }
    
    /// <summary>
    /// Each button toggles live state directly; none of these listeners writes to PlayerPrefs.
    /// </summary>
    void InitializeAudioSettings()
    {
        // Audio butonlarını ayarla
        if (bgMusicButton != null)
            bgMusicButton.onClick.AddListener(() => ToggleAudioSetting("BGMusic"));
            
        if (clickSoundButton != null)
            clickSoundButton.onClick.AddListener(() => ToggleAudioSetting("ClickSound"));
            
        if (gameSoundsButton != null)
            gameSoundsButton.onClick.AddListener(() => ToggleAudioSetting("GameSounds"));
    }
    
    /// <summary>
    /// These buttons only swap the icon sprite, and that sprite is the notification state that
    /// GetNotificationState reads later.
    /// </summary>
    void InitializeNotificationSettings()
    {
        // Notification butonlarını ayarla
        if (systemNotificationsButton != null)
            systemNotificationsButton.onClick.AddListener(() => ToggleNotificationSetting("System"));
            
        if (tipNotificationsButton != null)
            tipNotificationsButton.onClick.AddListener(() => ToggleNotificationSetting("Tip"));
            
        if (questNotificationsButton != null)
            questNotificationsButton.onClick.AddListener(() => ToggleNotificationSetting("Quest"));
    }
    
    /// <summary>
    /// Fallback bindings, which LoadControlSettings then overwrites with saved values or the same
    /// defaults.
    /// </summary>
    void InitializeControlSettings()
    {
        // Varsayılan kontroller
        controlKeys["Forward"] = KeyCode.W;
        controlKeys["Backward"] = KeyCode.S;
        controlKeys["Left"] = KeyCode.A;
        controlKeys["Right"] = KeyCode.D;
        controlKeys["Jump"] = KeyCode.Space;
        controlKeys["Crouch"] = KeyCode.LeftControl;
    }
    
    void SetupEventListeners()
    {
        // Graphics event listeners
        if (qualityDropdown != null)
            qualityDropdown.onValueChanged.AddListener(OnQualityChanged);
            
        // onEndEdit rather than onValueChanged, so the text is parsed and clamped once editing
        // ends, not on every keystroke.
        if (fpsLimitInput != null)
            fpsLimitInput.onEndEdit.AddListener(OnFPSLimitChanged);
    }
    #endregion
    
    #region Settings Management
    void LoadAllSettings()
    {
        LoadGraphicsSettings();
        LoadAudioSettings();
        LoadNotificationSettings();
        LoadControlSettings();
    }
    
    void LoadGraphicsSettings()
    {
        // Kalite ayarını yükle
        int qualityIndex = PlayerPrefs.GetInt(QUALITY_KEY, DEFAULT_QUALITY);
        // Keeps the index inside the four dropdown entries; for example, a stored 7 becomes 3 and
        // a stored -1 becomes 0.
        qualityIndex = Mathf.Clamp(qualityIndex, 0, 3);
        QualitySettings.SetQualityLevel(qualityIndex);
        
        if (qualityDropdown != null)
        {
            qualityDropdown.SetValueWithoutNotify(qualityIndex);
            qualityDropdown.RefreshShownValue();
        }
        
        // FPS limit ayarını yükle
        int fpsLimit = PlayerPrefs.GetInt(FPS_LIMIT_KEY, DEFAULT_FPS);
        
        // FPS limit'in mantıklı bir değer olduğundan emin ol
        if (!PlayerPrefs.HasKey(FPS_LIMIT_KEY))
        {
            // Runs only when no value was ever stored and writes the default of 60, so the key
            // exists from then on. A stored value is applied as is, without the 30–300 clamp used
            // in OnFPSLimitChanged.
            PlayerPrefs.SetInt(FPS_LIMIT_KEY, DEFAULT_FPS);
            PlayerPrefs.Save();
        }
        
        // Unity'nin varsayılan FPS sınırlamalarını ayarla
        QualitySettings.vSyncCount = 0;
        // targetFrameRate is ignored while vSyncCount is above zero, which is why vSync is
        // switched off first.
        Application.targetFrameRate = fpsLimit;
        
        if (fpsLimitInput != null)
        {
            fpsLimitInput.text = fpsLimit.ToString();
        }
    }
    
    void LoadAudioSettings()
    {
        // Arka plan müziği
        bool bgMusicEnabled = PlayerPrefs.GetInt(BG_MUSIC_KEY, DEFAULT_ENABLED) == 1;
        // Music and click sounds are switched by activating or deactivating whole GameObjects;
        // SaveAudioSettings later reads activeSelf back as the stored flag.
        UpdateAudioObjectState(backgroundMusicObject, bgMusicEnabled);
        UpdateIconState(bgMusicIcon, bgMusicEnabled, audioOnIcon, audioOffIcon);
        
        // Click sesi
        bool clickSoundEnabled = PlayerPrefs.GetInt(CLICK_SOUND_KEY, DEFAULT_ENABLED) == 1;
        UpdateAudioObjectState(uiAudioManagerObject, clickSoundEnabled);
        UpdateIconState(clickSoundIcon, clickSoundEnabled, audioOnIcon, audioOffIcon);
        
        // Oyun sesleri (genel AudioListener volume)
        bool gameSoundsEnabled = PlayerPrefs.GetInt(GAME_SOUNDS_KEY, DEFAULT_ENABLED) == 1;
        // Game sounds act as a master mute through the global listener volume, set to either 1 or
        // 0.
        AudioListener.volume = gameSoundsEnabled ? 1f : 0f;
        UpdateIconState(gameSoundsIcon, gameSoundsEnabled, audioOnIcon, audioOffIcon);
    }
    
    /// <summary>
    /// Loading only sets the icons; nothing else in this class reacts to these flags.
    /// </summary>
    void LoadNotificationSettings()
    {
        // Sistem bildirimleri
        bool systemEnabled = PlayerPrefs.GetInt(SYSTEM_NOTIF_KEY, DEFAULT_ENABLED) == 1;
        UpdateIconState(systemNotificationsIcon, systemEnabled, notificationOnIcon, notificationOffIcon);
        
        // İpucu bildirimleri
        bool tipEnabled = PlayerPrefs.GetInt(TIP_NOTIF_KEY, DEFAULT_ENABLED) == 1;
        UpdateIconState(tipNotificationsIcon, tipEnabled, notificationOnIcon, notificationOffIcon);
        
        // Görev bildirimleri
        bool questEnabled = PlayerPrefs.GetInt(QUEST_NOTIF_KEY, DEFAULT_ENABLED) == 1;
        UpdateIconState(questNotificationsIcon, questEnabled, notificationOnIcon, notificationOffIcon);
    }
    
    /// <summary>
    /// Each stored int is cast straight back to KeyCode; a missing key falls back to the same
    /// default that InitializeControlSettings uses.
    /// </summary>
    void LoadControlSettings()
    {
        // Tuş atamalarını yükle
        controlKeys["Forward"] = (KeyCode)PlayerPrefs.GetInt(FORWARD_KEY, (int)KeyCode.W);
        controlKeys["Backward"] = (KeyCode)PlayerPrefs.GetInt(BACKWARD_KEY, (int)KeyCode.S);
        controlKeys["Left"] = (KeyCode)PlayerPrefs.GetInt(LEFT_KEY, (int)KeyCode.A);
        controlKeys["Right"] = (KeyCode)PlayerPrefs.GetInt(RIGHT_KEY, (int)KeyCode.D);
        controlKeys["Jump"] = (KeyCode)PlayerPrefs.GetInt(JUMP_KEY, (int)KeyCode.Space);
        controlKeys["Crouch"] = (KeyCode)PlayerPrefs.GetInt(CROUCH_KEY, (int)KeyCode.LeftControl);
        
        UpdateControlKeyTexts();
    }
    
    /// <summary>
    /// Saves from live state: the dropdown, the FPS text, GameObject active flags, listener volume,
    /// icon sprites and the binding dictionary, then flushes to disk once. This is the only path
    /// that persists audio toggles, notification toggles and rebinds.
    /// </summary>
    public void SaveAllSettings()
    {
        SaveGraphicsSettings();
        SaveAudioSettings();
        SaveNotificationSettings();
        SaveControlSettings();
        
        PlayerPrefs.Save();
        
        if (MenuManager.Instance != null)
        {
            MenuManager.Instance.ShowNotification("Ayarlar başarıyla kaydedildi!", MenuManager.NotificationType.System);
        }
    }
    
    void SaveGraphicsSettings()
    {
        if (qualityDropdown != null)
        {
            PlayerPrefs.SetInt(QUALITY_KEY, qualityDropdown.value);
        }
        
        if (fpsLimitInput != null)
        {
            int fps;
            // Non-numeric FPS text leaves the previously stored value in place; a numeric value is
            // stored as typed, with no clamp.
            if (int.TryParse(fpsLimitInput.text, out fps))
            {
                PlayerPrefs.SetInt(FPS_LIMIT_KEY, fps);
            }
        }
    }
    
    void SaveAudioSettings()
    {
        PlayerPrefs.SetInt(BG_MUSIC_KEY, (backgroundMusicObject != null && backgroundMusicObject.activeSelf) ? 1 : 0);
        PlayerPrefs.SetInt(CLICK_SOUND_KEY, (uiAudioManagerObject != null && uiAudioManagerObject.activeSelf) ? 1 : 0);
        // Any volume above zero counts as on; for example, 0.5 is saved as 1.
        PlayerPrefs.SetInt(GAME_SOUNDS_KEY, AudioListener.volume > 0 ? 1 : 0);
    }
    
    void SaveNotificationSettings()
    {
        // Read from the icon sprites, so a missing icon saves the flag as 0.
        PlayerPrefs.SetInt(SYSTEM_NOTIF_KEY, GetNotificationState("System") ? 1 : 0);
        PlayerPrefs.SetInt(TIP_NOTIF_KEY, GetNotificationState("Tip") ? 1 : 0);
        PlayerPrefs.SetInt(QUEST_NOTIF_KEY, GetNotificationState("Quest") ? 1 : 0);
    }
    
    void SaveControlSettings()
    {
        // Direct indexing throws KeyNotFoundException if an action is absent; the defaults set in
        // Start keep all six present.
        PlayerPrefs.SetInt(FORWARD_KEY, (int)controlKeys["Forward"]);
        PlayerPrefs.SetInt(BACKWARD_KEY, (int)controlKeys["Backward"]);
        PlayerPrefs.SetInt(LEFT_KEY, (int)controlKeys["Left"]);
        PlayerPrefs.SetInt(RIGHT_KEY, (int)controlKeys["Right"]);
        PlayerPrefs.SetInt(JUMP_KEY, (int)controlKeys["Jump"]);
        PlayerPrefs.SetInt(CROUCH_KEY, (int)controlKeys["Crouch"]);
    }
    #endregion
    
    #region Graphics Settings
    /// <summary>
    /// Applied and flushed to disk immediately, independent of SaveAllSettings; the index comes
    /// straight from the dropdown's four qualityLevels entries.
    /// </summary>
    void OnQualityChanged(int index)
    {
        QualitySettings.SetQualityLevel(index);
        PlayerPrefs.SetInt(QUALITY_KEY, index); // Hemen kaydet
        PlayerPrefs.Save(); // Zorla kaydet
        Debug.Log($"Kalite seviyesi değiştirildi ve kaydedildi: {qualityLevels[index]}");
    }
    
    void OnFPSLimitChanged(string value)
    {
        if (int.TryParse(value, out int fps))
        {
            // Out-of-range input is pulled into 30–300 and written back to the field; for example,
            // "500" becomes 300 and "10" becomes 30.
            fps = Mathf.Clamp(fps, 30, 300);
            fpsLimitInput.text = fps.ToString();
            
            // Unity'nin varsayılan FPS sınırlamalarını ayarla
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = fps;
            
            // Hemen kaydet ve zorla diske yaz
            PlayerPrefs.SetInt(FPS_LIMIT_KEY, fps);
            PlayerPrefs.Save();
            Debug.Log($"FPS limit değiştirildi ve kaydedildi: {fps}");
        }
        else
        {
            // Geçersiz değer girildiyse varsayılan değere döndür
            fpsLimitInput.text = DEFAULT_FPS.ToString();
            // Text that is not an integer, such as "abc" or an empty field, puts 60 into the
            // field, the frame cap and PlayerPrefs.
            Application.targetFrameRate = DEFAULT_FPS;
            PlayerPrefs.SetInt(FPS_LIMIT_KEY, DEFAULT_FPS);
            PlayerPrefs.Save();
        }
    }
    #endregion
    
    #region Audio Settings
    /// <summary>
    /// Names other than the three cases fall through the switch and do nothing.
    /// </summary>
    void ToggleAudioSetting(string settingType)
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
    
    void ToggleBGMusic()
    {
        if (backgroundMusicObject != null)
        {
            // The new state is the inverse of activeSelf, so the GameObject itself is the source
            // of truth; a null object leaves the icon untouched.
            bool newState = !backgroundMusicObject.activeSelf;
            backgroundMusicObject.SetActive(newState);
            UpdateIconState(bgMusicIcon, newState, audioOnIcon, audioOffIcon);
            Debug.Log($"Arka plan müziği: {(newState ? "Açık" : "Kapalı")}");
        }
    }
    
    void ToggleClickSound()
    {
        if (uiAudioManagerObject != null)
        {
            bool newState = !uiAudioManagerObject.activeSelf;
            uiAudioManagerObject.SetActive(newState);
            UpdateIconState(clickSoundIcon, newState, audioOnIcon, audioOffIcon);
            Debug.Log($"Klik sesi: {(newState ? "Açık" : "Kapalı")}");
        }
    }
    
    void ToggleGameSounds()
    {
        // Tüm oyun seslerini toggle et (AudioListener volume)
        bool newState = AudioListener.volume == 0f;
        AudioListener.volume = newState ? 1f : 0f;
        UpdateIconState(gameSoundsIcon, newState, audioOnIcon, audioOffIcon);
        Debug.Log($"Oyun sesleri: {(newState ? "Açık" : "Kapalı")}");
    }
    #endregion
    
    #region Notification Settings
    void ToggleNotificationSetting(string notificationType)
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
            // The current state is read from the sprite: only the off sprite flips to on, and any
            // other sprite, including one never set, flips to off.
            bool newState = targetIcon.sprite == notificationOffIcon;
            UpdateIconState(targetIcon, newState, notificationOnIcon, notificationOffIcon);
            Debug.Log($"{notificationType} bildirimleri: {(newState ? "Açık" : "Kapalı")}");
        }
    }
    
    bool GetNotificationState(string notificationType)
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
        
        // The opposite test to ToggleNotificationSetting: only the on sprite counts as enabled.
        return targetIcon != null && targetIcon.sprite == notificationOnIcon;
    }
    #endregion
    
    #region Control Settings
    /// <summary>
    /// Called with one of the six action names; the panel stays open until the coroutine assigns a
    /// key or CancelKeyAssignment runs.
    /// </summary>
    public void StartKeyAssignment(string keyName)
    {
        currentKeyToChange = keyName;
        
        if (keyAssignmentPanel != null)
            keyAssignmentPanel.SetActive(true);
            
        if (keyAssignmentInfoText != null)
            keyAssignmentInfoText.text = $"{GetKeyDisplayName(keyName)} için yeni tuşa basın...";
            
        StartCoroutine(WaitForKeyPress());
    }
    
    IEnumerator WaitForKeyPress()
    {
        // Bir frame bekle ki önceki tuş basımı işlenmemiş olsun
        yield return null;
        
        // After the first frame, the loop checks every KeyCode value each frame until one goes
        // down; it has no timeout.
        bool keyPressed = false;
        while (!keyPressed)
        {
            // Tüm tuşları kontrol et
            foreach (KeyCode keyCode in System.Enum.GetValues(typeof(KeyCode)))
            {
                if (Input.GetKeyDown(keyCode))
                {
                    // ESC tuşu iptal için
                    if (keyCode == KeyCode.Escape)
                    {
                        // Escape cancels the rebind; CancelKeyAssignment closes the panel and
                        // stops all coroutines on this component.
                        CancelKeyAssignment();
                        yield break;
                    }
                    
                    // Mouse tuşlarını engelle
                    if (keyCode >= KeyCode.Mouse0 && keyCode <= KeyCode.Mouse6)
                        continue;
                        
                    // A key rejected by AssignKey because it is bound elsewhere still ends the
                    // wait and closes the panel, and the old binding stays.
                    AssignKey(currentKeyToChange, keyCode);
                    keyPressed = true;
                    break;
                }
            }
            yield return null;
        }
        
        // Paneli kapat
        if (keyAssignmentPanel != null)
            keyAssignmentPanel.SetActive(false);
    }
    
    public void CancelKeyAssignment()
    {
        // Stops every coroutine on this MonoBehaviour, not only the key-wait loop.
        StopAllCoroutines();
        currentKeyToChange = "";
        
        if (keyAssignmentPanel != null)
            keyAssignmentPanel.SetActive(false);
    }
    
    /// <summary>
    /// Example: with Forward on W, assigning W to Jump finds Forward already holding it, shows a
    /// notification and leaves Jump on Space, while assigning W to Forward itself passes the check.
    /// Changes stay in memory until SaveAllSettings.
    /// </summary>
    void AssignKey(string keyName, KeyCode newKey)
    {
        // Tuş çakışması kontrol et
        foreach (var kvp in controlKeys)
        {
            if (kvp.Value == newKey && kvp.Key != keyName)
            {
                // Tuş zaten kullanılıyor
                if (MenuManager.Instance != null)
                {
                    MenuManager.Instance.ShowNotification(
                        $"Bu tuş zaten {GetKeyDisplayName(kvp.Key)} için kullanılıyor!", 
                        MenuManager.NotificationType.System
                    );
                }
                return;
            }
        }
        
        // Tuşu ata
        controlKeys[keyName] = newKey;
        // Refreshes all six fields; KeyCode.ToString gives names such as "Space" or "LeftControl".
        UpdateControlKeyTexts();
        
        Debug.Log($"{keyName} tuşu {newKey} olarak atandı");
    }
    
    void UpdateControlKeyTexts()
    {
        if (forwardKeyText != null)
            forwardKeyText.text = controlKeys["Forward"].ToString();
            
        if (backwardKeyText != null)
            backwardKeyText.text = controlKeys["Backward"].ToString();
            
        if (leftKeyText != null)
            leftKeyText.text = controlKeys["Left"].ToString();
            
        if (rightKeyText != null)
            rightKeyText.text = controlKeys["Right"].ToString();
            
        if (jumpKeyText != null)
            jumpKeyText.text = controlKeys["Jump"].ToString();
            
        if (crouchKeyText != null)
            crouchKeyText.text = controlKeys["Crouch"].ToString();
    }
    
    /// <summary>
    /// Maps action names to the Turkish labels used in prompts; unknown names are returned
    /// unchanged.
    /// </summary>
    string GetKeyDisplayName(string keyName)
    {
        switch (keyName)
        {
            case "Forward": return "İleri";
            case "Backward": return "Geri";
            case "Left": return "Sola";
            case "Right": return "Sağa";
            case "Jump": return "Zıpla";
            case "Crouch": return "Eğil";
            default: return keyName;
        }
    }
    #endregion
    
    #region Helper Methods
    void UpdateAudioObjectState(GameObject audioObject, bool enabled)
    {
        if (audioObject != null)
        {
            audioObject.SetActive(enabled);
        }
    }
    
    /// <summary>
    /// Null icons are skipped, so callers can pass fields that were never assigned.
    /// </summary>
    void UpdateIconState(Image icon, bool enabled, Sprite onIcon, Sprite offIcon)
    {
        if (icon != null)
        {
            icon.sprite = enabled ? onIcon : offIcon;
        }
    }
    #endregion
    
    #region Public Methods for Other Scripts
    /// <summary>
    /// These read PlayerPrefs, so they reflect the last saved values, not icon toggles made since
    /// then.
    /// </summary>
    public bool AreSystemNotificationsEnabled()
    {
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
    
    /// <summary>
    /// Unknown action names return KeyCode.None instead of throwing.
    /// </summary>
    public KeyCode GetControlKey(string keyName)
    {
        if (controlKeys.ContainsKey(keyName))
            return controlKeys[keyName];
        return KeyCode.None;
    }
    
    /// <summary>
    /// Writes every default to PlayerPrefs and flushes, then LoadAllSettings pushes them into
    /// QualitySettings, the frame rate, audio, icons, bindings and UI fields.
    /// </summary>
    public void ResetToDefaults()
    {
        // Tüm ayarları varsayılan değerlere döndür
        PlayerPrefs.SetInt(QUALITY_KEY, DEFAULT_QUALITY);
        PlayerPrefs.SetInt(FPS_LIMIT_KEY, DEFAULT_FPS);
        PlayerPrefs.SetInt(BG_MUSIC_KEY, DEFAULT_ENABLED);
        PlayerPrefs.SetInt(CLICK_SOUND_KEY, DEFAULT_ENABLED);
        PlayerPrefs.SetInt(GAME_SOUNDS_KEY, DEFAULT_ENABLED);
        PlayerPrefs.SetInt(SYSTEM_NOTIF_KEY, DEFAULT_ENABLED);
        PlayerPrefs.SetInt(TIP_NOTIF_KEY, DEFAULT_ENABLED);
        PlayerPrefs.SetInt(QUEST_NOTIF_KEY, DEFAULT_ENABLED);
        
        // Tuş atamalarını varsayılana döndür
        PlayerPrefs.SetInt(FORWARD_KEY, (int)KeyCode.W);
        PlayerPrefs.SetInt(BACKWARD_KEY, (int)KeyCode.S);
        PlayerPrefs.SetInt(LEFT_KEY, (int)KeyCode.A);
        PlayerPrefs.SetInt(RIGHT_KEY, (int)KeyCode.D);
        PlayerPrefs.SetInt(JUMP_KEY, (int)KeyCode.Space);
        PlayerPrefs.SetInt(CROUCH_KEY, (int)KeyCode.LeftControl);
        
        PlayerPrefs.Save();
        LoadAllSettings();
        
        if (MenuManager.Instance != null)
        {
            MenuManager.Instance.ShowNotification("Ayarlar varsayılana döndürüldü!", MenuManager.NotificationType.System);
        }
    }
    #endregion
}
