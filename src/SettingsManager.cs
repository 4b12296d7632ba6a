/*
 * Keeps one persistent settings object that loads graphics, audio, notification and key-binding
 * choices from PlayerPrefs and applies them to the UI and the engine. Start first fills the
 * quality dropdown, hooks the toggle buttons and seeds default keys, then wires the dropdown and
 * FPS field, and only then loads saved values over those defaults. Quality, FPS and notification
 * changes are saved at once. Audio toggles and rebound keys live in scene objects,
 * AudioListener.volume and controlKeys until SaveAllSettings writes them. Key rebinding is a
 * coroutine that polls every KeyCode each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SettingsManager : MonoBehaviour
{
    [Header("=== GRAPHICS SETTINGS ===")]
    [Tooltip("Kalite seviyesi dropdown menüsü")]
    public TMP_Dropdown qualityDropdown;

    [Tooltip("FPS limit input field")]
    public TMP_InputField fpsLimitInput;

    /// <summary>
    /// Four labels, so dropdown indexes run 0 to 3. The same index is passed to
    /// QualitySettings.SetQualityLevel, so the order of these entries must match the project's
    /// quality level order.
    /// </summary>
    private readonly string[] qualityLevels = { "Düşük", "Orta", "Yüksek", "Ultra" };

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

    /// <summary>
    /// Maps the six action names Forward, Backward, Left, Right, Jump and Crouch to keys.
    /// UpdateControlKeyTexts and SaveControlSettings index all six directly, so a missing entry
    /// would throw KeyNotFoundException.
    /// </summary>
    private Dictionary<string, KeyCode> controlKeys = new Dictionary<string, KeyCode>();
    /// <summary>
    /// Holds the action being rebound. StartKeyAssignment sets it, the coroutine reads it when a
    /// key is pressed, and CancelKeyAssignment resets it to empty.
    /// </summary>
    private string currentKeyToChange = "";
    private KeyCode waitingForKey;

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
    private const int DEFAULT_QUALITY = 1; // MEDIUM
    private const int DEFAULT_FPS = 60;
    /// <summary>
    /// Toggles are stored as ints. The loaders compare with == 1, so 1 means on and any other
    /// stored number reads as off.
    /// </summary>
    private const int DEFAULT_ENABLED = 1; // true

    /// <summary>
    /// Set by the first instance to wake; later copies destroy themselves in Awake.
    /// </summary>
    public static SettingsManager Instance { get; private set; }

    private void Awake()
    {
        // Only the first instance survives scene loads. A second one in a newly loaded scene
        // destroys its whole GameObject, including any other components on it.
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

    private void Start()
    {
        // Defaults in controlKeys must exist before LoadAllSettings runs. Listeners are added
        // before loading, but the load sets the dropdown with SetValueWithoutNotify, so
        // OnQualityChanged does not fire then.
        InitializeGraphicsSettings();
        InitializeAudioSettings();
        InitializeNotificationSettings();
        InitializeControlSettings();
        
        SetupEventListeners();
        LoadAllSettings();
    }

    /// <summary>
    /// Adds each frame's deltaTime to a running total in PlayerPrefs. Because this object survives
    /// scene loads, the total keeps counting across scenes, and the PlayerPrefs.Save calls in this
    /// class also persist it.
    /// </summary>
    private void Update()
    {
        // Oyun süresini kaydet (bu nesne sahne değişince de yaşar)
        PlayerPrefs.SetFloat("TOTAL_PLAY_TIME", PlayerPrefs.GetFloat("TOTAL_PLAY_TIME", 0f) + Time.deltaTime);
    }

    private void InitializeGraphicsSettings()
    {
        // Kalite dropdown'ını doldur
        if (qualityDropdown != null)
        {
            // Clearing first replaces any Inspector options with the four labels, so index i
            // always means qualityLevels[i].
            qualityDropdown.ClearOptions();
            List<string> options = new List<string>(qualityLevels);
            qualityDropdown.AddOptions(options);
            qualityDropdown.RefreshShownValue();
        }
    }

    private void InitializeAudioSettings()
    {
        // Each lambda passes a fixed name to ToggleAudioSetting. A button that is null in the
        // Inspector simply gets no listener.
        if (bgMusicButton != null)
            bgMusicButton.onClick.AddListener(() => ToggleAudioSetting("BGMusic"));
            
        if (clickSoundButton != null)
            clickSoundButton.onClick.AddListener(() => ToggleAudioSetting("ClickSound"));
            
        if (gameSoundsButton != null)
            gameSoundsButton.onClick.AddListener(() => ToggleAudioSetting("GameSounds"));
    }

    private void InitializeNotificationSettings()
    {
        if (systemNotificationsButton != null)
            systemNotificationsButton.onClick.AddListener(() => ToggleNotificationSetting("System"));
            
        if (tipNotificationsButton != null)
            tipNotificationsButton.onClick.AddListener(() => ToggleNotificationSetting("Tip"));
            
        if (questNotificationsButton != null)
            questNotificationsButton.onClick.AddListener(() => ToggleNotificationSetting("Quest"));
    }

    /// <summary>
    /// Seeds all six entries so later direct lookups never miss. LoadControlSettings then
    /// overwrites each one with the saved value or the same default.
    /// </summary>
    private void InitializeControlSettings()
    {
        // Varsayılan tuşlar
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
        {
            qualityDropdown.onValueChanged.AddListener(OnQualityChanged);
        }

        if (fpsLimitInput != null)
        {
            // onEndEdit fires only when editing finishes, so partial input such as 1 on the way to
            // 120 is never applied.
            fpsLimitInput.onEndEdit.AddListener(OnFPSLimitChanged);
        }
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
        // Grafik kalitesi
        int savedQuality = PlayerPrefs.GetInt(QUALITY_KEY, DEFAULT_QUALITY);
        // A stored value outside 0..3 is pulled into range; for example, 7 becomes 3. This keeps
        // both SetQualityLevel and the four-entry dropdown in range.
        savedQuality = Mathf.Clamp(savedQuality, 0, 3);
        
        QualitySettings.SetQualityLevel(savedQuality);
        
        if (qualityDropdown != null)
        {
            // Without notify, loading does not call OnQualityChanged and save the value again.
            qualityDropdown.SetValueWithoutNotify(savedQuality);
            qualityDropdown.RefreshShownValue();
        }

        // FPS limiti
        int savedFPS = PlayerPrefs.GetInt(FPS_LIMIT_KEY, DEFAULT_FPS);
        
        // Eğer hiçbir şey kaydedilmemişse varsayılanı kaydet
        if (!PlayerPrefs.HasKey(FPS_LIMIT_KEY))
        {
            // Runs only when the key has never been stored. savedFPS already holds 60 from the
            // GetInt default, and this makes the key exist for later runs.
            PlayerPrefs.SetInt(FPS_LIMIT_KEY, DEFAULT_FPS);
            PlayerPrefs.Save();
        }
        
        // targetFrameRate only takes effect with vSyncCount at 0; with VSync on, the frame rate
        // follows the display instead.
        QualitySettings.vSyncCount = 0;
        // The stored value is applied as is. The 30..300 clamp happens only when the user edits
        // the field.
        Application.targetFrameRate = savedFPS;
        
        if (fpsLimitInput != null)
        {
            fpsLimitInput.text = savedFPS.ToString();
        }
    }

    private void LoadAudioSettings()
    {
        // A missing key reads as 1, so every audio option starts on.
        bool bgMusicEnabled = PlayerPrefs.GetInt(BG_MUSIC_KEY, DEFAULT_ENABLED) == 1;
        UpdateAudioObjectState(backgroundMusicObject, bgMusicEnabled);
        UpdateIconState(bgMusicIcon, bgMusicEnabled, audioOnIcon, audioOffIcon);

        bool clickSoundEnabled = PlayerPrefs.GetInt(CLICK_SOUND_KEY, DEFAULT_ENABLED) == 1;
        UpdateAudioObjectState(uiAudioManagerObject, clickSoundEnabled);
        UpdateIconState(clickSoundIcon, clickSoundEnabled, audioOnIcon, audioOffIcon);

        bool gameSoundsEnabled = PlayerPrefs.GetInt(GAME_SOUNDS_KEY, DEFAULT_ENABLED) == 1;
        // Game sounds are muted globally through AudioListener.volume, not through an object.
        // ToggleGameSounds and SaveAudioSettings therefore read the volume back as the on/off
        // state.
        AudioListener.volume = gameSoundsEnabled ? 1f : 0f;
        UpdateIconState(gameSoundsIcon, gameSoundsEnabled, audioOnIcon, audioOffIcon);
    }

    private void LoadNotificationSettings()
    {
        // Notification settings only drive icons here. Their state lives in PlayerPrefs and in
        // each icon's current sprite.
        bool systemEnabled = PlayerPrefs.GetInt(SYSTEM_NOTIF_KEY, DEFAULT_ENABLED) == 1;
        UpdateIconState(systemNotificationsIcon, systemEnabled, notificationOnIcon, notificationOffIcon);

        bool tipEnabled = PlayerPrefs.GetInt(TIP_NOTIF_KEY, DEFAULT_ENABLED) == 1;
        UpdateIconState(tipNotificationsIcon, tipEnabled, notificationOnIcon, notificationOffIcon);

        bool questEnabled = PlayerPrefs.GetInt(QUEST_NOTIF_KEY, DEFAULT_ENABLED) == 1;
        UpdateIconState(questNotificationsIcon, questEnabled, notificationOnIcon, notificationOffIcon);
    }

    private void LoadControlSettings()
    {
        // Keys are stored as the KeyCode's int value. The cast accepts any int, and the second
        // argument is used when nothing was saved.
        controlKeys["Forward"] = (KeyCode)PlayerPrefs.GetInt(FORWARD_KEY, (int)KeyCode.W);
        controlKeys["Backward"] = (KeyCode)PlayerPrefs.GetInt(BACKWARD_KEY, (int)KeyCode.S);
        controlKeys["Left"] = (KeyCode)PlayerPrefs.GetInt(LEFT_KEY, (int)KeyCode.A);
        controlKeys["Right"] = (KeyCode)PlayerPrefs.GetInt(RIGHT_KEY, (int)KeyCode.D);
        controlKeys["Jump"] = (KeyCode)PlayerPrefs.GetInt(JUMP_KEY, (int)KeyCode.Space);
        controlKeys["Crouch"] = (KeyCode)PlayerPrefs.GetInt(CROUCH_KEY, (int)KeyCode.LeftControl);

        UpdateControlKeyTexts();
    }

    /// <summary>
    /// Writes the state currently held by the dropdown, FPS field, audio objects, listener volume
    /// and controlKeys, then flushes everything with one PlayerPrefs.Save.
    /// </summary>
    public void SaveAllSettings()
    {
        SaveGraphicsSettings();
        SaveAudioSettings();
        SaveNotificationSettings();
        SaveControlSettings();
        
        PlayerPrefs.Save();
        
        // When no MenuManager exists, the settings are still saved and only the confirmation
        // message is skipped.
        if (MenuManager.Instance != null)
        {
            MenuManager.Instance.ShowNotification("Ayarlar başarıyla kaydedildi!", MenuManager.NotificationType.System);
        }
    }

    private void SaveGraphicsSettings()
    {
        // Grafik kalitesi kaydet
        if (qualityDropdown != null)
        {
            PlayerPrefs.SetInt(QUALITY_KEY, qualityDropdown.value);
        }

        // FPS limitini kaydet
        if (fpsLimitInput != null && int.TryParse(fpsLimitInput.text, out int fps))
        {
            // Text that does not parse leaves the previously stored FPS untouched.
            PlayerPrefs.SetInt(FPS_LIMIT_KEY, fps);
        }
    }

    private void SaveAudioSettings()
    {
        // activeSelf reads the object's own flag, not its parents'. A missing object saves as 0,
        // because the null check fails.
        PlayerPrefs.SetInt(BG_MUSIC_KEY, (backgroundMusicObject != null && backgroundMusicObject.activeSelf) ? 1 : 0);
        PlayerPrefs.SetInt(CLICK_SOUND_KEY, (uiAudioManagerObject != null && uiAudioManagerObject.activeSelf) ? 1 : 0);
        // Any volume above zero, even 0.3, is saved as on.
        PlayerPrefs.SetInt(GAME_SOUNDS_KEY, AudioListener.volume > 0 ? 1 : 0);
    }

    private void SaveNotificationSettings()
    {
        // These values come back from PlayerPrefs, which ToggleNotificationSetting already
        // updates, so this writes back the same values.
        PlayerPrefs.SetInt(SYSTEM_NOTIF_KEY, GetNotificationState("System") ? 1 : 0);
        PlayerPrefs.SetInt(TIP_NOTIF_KEY, GetNotificationState("Tip") ? 1 : 0);
        PlayerPrefs.SetInt(QUEST_NOTIF_KEY, GetNotificationState("Quest") ? 1 : 0);
    }

    private void SaveControlSettings()
    {
        // The indexer throws if an entry is missing; InitializeControlSettings guarantees all six
        // exist.
        PlayerPrefs.SetInt(FORWARD_KEY, (int)controlKeys["Forward"]);
        PlayerPrefs.SetInt(BACKWARD_KEY, (int)controlKeys["Backward"]);
        PlayerPrefs.SetInt(LEFT_KEY, (int)controlKeys["Left"]);
        PlayerPrefs.SetInt(RIGHT_KEY, (int)controlKeys["Right"]);
        PlayerPrefs.SetInt(JUMP_KEY, (int)controlKeys["Jump"]);
        PlayerPrefs.SetInt(CROUCH_KEY, (int)controlKeys["Crouch"]);
    }

            /// <summary>
            /// Applies and persists the quality immediately instead of waiting for SaveAllSettings.
            /// </summary>
            private void OnQualityChanged(int index)
    {
        QualitySettings.SetQualityLevel(index);
        
        // Hemen kaydet
        PlayerPrefs.SetInt(QUALITY_KEY, index);
        PlayerPrefs.Save();
    }

    // FPS limit değişim fonksiyonu
    private void OnFPSLimitChanged(string value)
    {
        // fpsLimitInput cannot be null here, because this listener is only added when it exists.
        if (int.TryParse(value, out int fps))
        {
            // Entering 1000 gives 300 and entering 10 gives 30. The field is then rewritten to
            // show the clamped number.
            fps = Mathf.Clamp(fps, 30, 300);
            fpsLimitInput.text = fps.ToString();
            
            // VSync kapatıp target frame rate ayarla
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = fps;
            
            // Hemen kaydet
            PlayerPrefs.SetInt(FPS_LIMIT_KEY, fps);
            PlayerPrefs.Save();
            
            Debug.Log($"FPS limit değiştirildi ve kaydedildi: {fps}");
        }
        else
        {
            // Empty or non-numeric input falls back to 60. vSyncCount is not touched in this
            // branch.
            fpsLimitInput.text = DEFAULT_FPS.ToString();
            Application.targetFrameRate = DEFAULT_FPS;
            PlayerPrefs.SetInt(FPS_LIMIT_KEY, DEFAULT_FPS);
            PlayerPrefs.Save();
        }
    }

    private void ToggleAudioSetting(string settingType)
    {
        // Names other than the three listed do nothing.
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
            // The new state is the inverse of the object's own active flag. It stays in memory
            // until SaveAllSettings writes it.
            bool newState = !backgroundMusicObject.activeSelf;
            backgroundMusicObject.SetActive(newState);
            UpdateIconState(bgMusicIcon, newState, audioOnIcon, audioOffIcon);
            Debug.Log("Arka plan müziği: " + (newState ? "Açık" : "Kapalı"));
        }
    }

    private void ToggleClickSound()
    {
        if (uiAudioManagerObject != null)
        {
            bool newState = !uiAudioManagerObject.activeSelf;
            uiAudioManagerObject.SetActive(newState);
            UpdateIconState(clickSoundIcon, newState, audioOnIcon, audioOffIcon);
            Debug.Log("Klik sesi: " + (newState ? "Açık" : "Kapalı"));
        }
    }

    private void ToggleGameSounds()
    {
        // Only an exact 0 counts as off. One press from 0.5 goes to 0, and the next press goes to
        // 1.
        bool newState = AudioListener.volume == 0f;
        AudioListener.volume = newState ? 1f : 0f;
        UpdateIconState(gameSoundsIcon, newState, audioOnIcon, audioOffIcon);
        Debug.Log("Oyun sesleri: " + (newState ? "Açık" : "Kapalı"));
    }

    private void ToggleNotificationSetting(string notificationType)
    {
        Image targetIcon = null;
        string saveKey = "";

        switch (notificationType)
        {
            case "System":
                targetIcon = systemNotificationsIcon;
                saveKey = SYSTEM_NOTIF_KEY;
                break;
            case "Tip":
                targetIcon = tipNotificationsIcon;
                saveKey = TIP_NOTIF_KEY;
                break;
            case "Quest":
                targetIcon = questNotificationsIcon;
                saveKey = QUEST_NOTIF_KEY;
                break;
        }

        // An unknown type leaves both values unset, and a missing icon also blocks the change, so
        // nothing is saved in either case.
        if (targetIcon != null && !string.IsNullOrEmpty(saveKey))
        {
            // The current state is read from the sprite. The off sprite turns the setting on; any
            // other sprite, including null, turns it off.
            bool newState = targetIcon.sprite == notificationOffIcon;
            UpdateIconState(targetIcon, newState, notificationOnIcon, notificationOffIcon);
            PlayerPrefs.SetInt(saveKey, newState ? 1 : 0);
            PlayerPrefs.Save();
            Debug.Log(notificationType + " bildirimleri: " + (newState ? "Açık" : "Kapalı"));
        }
    }

    private bool GetNotificationState(string notificationType)
    {
        string saveKey = "";
        switch (notificationType)
        {
            case "System": saveKey = SYSTEM_NOTIF_KEY; break;
            case "Tip": saveKey = TIP_NOTIF_KEY; break;
            case "Quest": saveKey = QUEST_NOTIF_KEY; break;
        }
        
        // Unknown names return false. A key that was never saved reads as true through
        // DEFAULT_ENABLED.
        return string.IsNullOrEmpty(saveKey) ? false : PlayerPrefs.GetInt(saveKey, DEFAULT_ENABLED) == 1;
    }

    /// <summary>
    /// keyName should be one of the six action names. AssignKey would add any other name to
    /// controlKeys, but only those six are shown and saved.
    /// </summary>
    public void StartKeyAssignment(string keyName)
    {
        currentKeyToChange = keyName;
        if (keyAssignmentPanel != null)
        {
            keyAssignmentPanel.SetActive(true);
        }
        
        if (keyAssignmentInfoText != null)
        {
            keyAssignmentInfoText.text = GetKeyDisplayName(keyName) + " için yeni tuşa basın...";
        }
        
        StartCoroutine(WaitForKeyPress());
    }

    private IEnumerator WaitForKeyPress()
    {
        // Waiting one frame keeps input from the frame that started the assignment from being
        // captured.
        yield return null;
        
        bool keyPressed = false;
        while (!keyPressed)
        {
            // Checks every KeyCode each frame, and the first pressed key in enum order wins.
            foreach (KeyCode key in System.Enum.GetValues(typeof(KeyCode)))
            {
                if (Input.GetKeyDown(key))
                {
                    if (key == KeyCode.Escape)
                    {
                        // CancelKeyAssignment stops this coroutine through StopAllCoroutines, and
                        // yield break ends it right here.
                        CancelKeyAssignment();
                        yield break;
                    }
                    else if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6)
                    {
                        // Mouse buttons are skipped so a UI click cannot become a binding. The
                        // scan still goes on to the other keys in the same frame.
                        continue;
                    }
                    else
                    {
                        // AssignKey may reject a duplicate, but keyPressed is set either way, so
                        // the panel closes and the user has to start again.
                        AssignKey(currentKeyToChange, key);
                        keyPressed = true;
                        break;
                    }
                }
            }
            yield return null;
        }
        
        if (keyAssignmentPanel != null)
        {
            keyAssignmentPanel.SetActive(false);
        }
    }

    public void CancelKeyAssignment()
    {
        // Stops every coroutine started by this component, not only WaitForKeyPress.
        StopAllCoroutines();
        currentKeyToChange = "";
        if (keyAssignmentPanel != null)
        {
            keyAssignmentPanel.SetActive(false);
        }
    }

    private void AssignKey(string keyName, KeyCode newKey)
    {
        // Rejects a key already bound to a different action, while rebinding an action to its own
        // key passes. For example, with Jump on Space, pressing Space for Forward shows a notice
        // and leaves Forward unchanged.
        foreach (var kvp in controlKeys)
        {
            if (kvp.Value == newKey && kvp.Key != keyName)
            {
                if (MenuManager.Instance != null)
                {
                    MenuManager.Instance.ShowNotification("Bu tuş zaten " + GetKeyDisplayName(kvp.Key) + " için kullanılıyor!", MenuManager.NotificationType.System);
                }
                return;
            }
        }

        // The change is held in memory only; it is persisted when SaveAllSettings runs.
        controlKeys[keyName] = newKey;
        UpdateControlKeyTexts();
        Debug.Log($"{keyName} tuşu {newKey} olarak atandı");
    }

    /// <summary>
    /// Each field shows the KeyCode enum name, for example LeftControl.
    /// </summary>
    private void UpdateControlKeyTexts()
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
    /// Any name without a translation is returned unchanged.
    /// </summary>
    private string GetKeyDisplayName(string keyName)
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

    /// <summary>
    /// Activating or deactivating the object is the on/off switch for background music and click
    /// sounds.
    /// </summary>
    private void UpdateAudioObjectState(GameObject audioObject, bool enabled)
    {
        if (audioObject != null)
        {
            audioObject.SetActive(enabled);
        }
    }

    /// <summary>
    /// When the icon is null, nothing happens and no error is raised.
    /// </summary>
    private void UpdateIconState(Image icon, bool enabled, Sprite onIcon, Sprite offIcon)
    {
        if (icon != null)
        {
            icon.sprite = enabled ? onIcon : offIcon;
        }
    }

    /// <summary>
    /// Reads straight from PlayerPrefs. Each notification toggle saves at once, so callers see the
    /// latest choice.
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
    /// Returns KeyCode.None for unknown names. The result includes rebinds not yet saved.
    /// </summary>
    public KeyCode GetControlKey(string keyName)
    {
        if (controlKeys.ContainsKey(keyName))
        {
            return controlKeys[keyName];
        }
        return KeyCode.None;
    }

    /// <summary>
    /// Writes every default and flushes them, then reloads so the UI, engine settings and
    /// controlKeys all follow.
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
        {
            MenuManager.Instance.ShowNotification("Ayarlar varsayılana döndürüldü!", MenuManager.NotificationType.System);
        }
    }
}
