/*
 * Runs the menu UI: it switches panels on and off, keeps one local account in PlayerPrefs with
 * salted PBKDF2 password hashes, shows notifications one at a time, cycles gameplay tips and loads
 * scenes behind a loading screen. Start hides every panel, then shows either the login panel or
 * the landing sequence, depending on a stored logged-in flag. Escape closes one layer per press,
 * in a fixed priority order. Notifications pass through a single queue, and at most one display
 * coroutine runs at a time; notificationCoroutine tracks it, and both the coroutine and the Escape
 * handler clear it before pulling the next message. GoToScene stops every coroutine before it
 * starts the loading routine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later instance destroys its own GameObject in Awake.
    /// </summary>
    public static MenuManager Instance { get; private set; }

    [Header("Menus")]
    public GameObject Menu_MainMenu;
    public GameObject Menu_Multiplayer;
    public GameObject Menu_LoadingScreen;
    public GameObject Menu_LandingPage;
    public GameObject Menu_HowToPlay;
    public GameObject Menu_FlatLaboratory;
    public GameObject Menu_Experiments1;
    public GameObject Menu_Experiments2;
    public GameObject Menu_Experiments3;
    public GameObject Menu_OpenWorld;
    public GameObject Menu_QuitConfirmation;
    public GameObject Menu_Notification;
    public GameObject Menu_Quests;
    public GameObject Menu_RegisterPlayer;
    public GameObject Menu_LoginPlayer;
    public GameObject Menu_Settings;


 
    /// <summary>
    /// The login and register flows look up the quest manager with FindObjectOfType rather than
    /// reading this field.
    /// </summary>
    public QuestPageManager QuestPageManager;

    [Header("Experiments Pages")]
    public GameObject[] experimentPages;
    /// <summary>
    /// Index into experimentPages of the page on screen; OpenExperiments resets it to 0.
    /// </summary>
    private int currentExperimentPage = 0;


    [Header("Login Inputs")]
    public TMP_InputField loginUsernameInput;
    public TMP_InputField loginPasswordInput;

    [Header("Register Inputs")]
    public TMP_InputField registerUsernameInput;
    public TMP_InputField registerEmailInput;
    public TMP_InputField registerPasswordInput;

    [Header("Notification")]
    public TMP_Text notificationText;

    [Header("Loading Screen")]
    public TMP_Text loadingPercentText;

    /// <summary>
    /// Filled in Awake so that CloseAllMenus can switch panels off in one pass; a panel left out of
    /// this array is not closed by it.
    /// </summary>
    private GameObject[] allMenus;
    /// <summary>
    /// Null means no notification is on screen, so ProcessNotificationQueue may start the next one.
    /// </summary>
    private Coroutine notificationCoroutine;
    private Coroutine tipCoroutine;
    
    [Header("Tips System")]
    [Tooltip("İpuçları arasındaki bekleme süresi (saniye)")]
    public float tipInterval = 45f;
    
    // İpuçları listesi
    public string[] gameTips = {
        "İpucu: Deneyler menüsünden farklı bilimsel deneyleri keşfedebilirsiniz!",
        "İpucu: Görev menüsünden ilerlemeni takip edebilirsin.",
        "İpucu: Ayarlar menüsünden oyun deneyimini özelleştirebilirsin.",
        "İpucu: ESC tuşuna basarak açık menüleri kapatabilirsin.",
        "İpucu: Düzenli olarak giriş yaparak ilerlemeni kaydet!",
        "İpucu: Nasıl Oynanır menüsünden detaylı bilgi alabilirsin."
    };
    
    /// <summary>
    /// Cleared in OnDestroy.
    /// </summary>
    private Dictionary<string, TMP_Text> usernameTextCache = new Dictionary<string, TMP_Text>();


    /// <summary>
    /// All three keys describe a single stored account, so registering again overwrites the
    /// previous one.
    /// </summary>
    private const string USERNAME_KEY = "USER_USERNAME";
    private const string PASSWORD_KEY = "USER_PASSWORD";
    private const string EMAIL_KEY = "USER_EMAIL";
    private const string LOGGED_IN_KEY = "LOGGED_IN";

    /// <summary>
    /// A stored password that starts with this prefix is treated as a hash; OnClick_Login treats
    /// any other stored value as plain text.
    /// </summary>
    private const string PASSWORD_HASH_PREFIX = "pbkdf2$";
    /// <summary>
    /// Hashing and verification share this count and the count is not stored with the hash, so
    /// changing it makes existing hashes fail verification.
    /// </summary>
    private const int PASSWORD_HASH_ITERATIONS = 10000;

    /// <summary>
    /// Returns prefix + base64(salt) + "$" + base64(key). A 16-byte salt encodes to 24 characters
    /// and a 32-byte key to 44, and base64 never contains '$', so VerifyPassword can split on that
    /// character.
    /// </summary>
    private static string HashPassword(string password)
    {
        // A fresh random salt on each call means hashing the same password twice gives different
        // strings.
        byte[] salt = new byte[16];
        using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
        {
            rng.GetBytes(salt);
        }
        using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(password, salt, PASSWORD_HASH_ITERATIONS))
        {
            byte[] hash = kdf.GetBytes(32);
            return PASSWORD_HASH_PREFIX + Convert.ToBase64String(salt) + "$" + Convert.ToBase64String(hash);
        }
    }

    /// <summary>
    /// Expects a value that starts with the prefix, since the caller checks that first. It
    /// re-derives the key from the typed password and the stored salt, then compares the result
    /// with the stored key.
    /// </summary>
    private static bool VerifyPassword(string password, string stored)
    {
        // After the prefix is removed, "salt$key" remains; a missing or extra '$' gives a part
        // count other than 2, and the check fails.
        string[] parts = stored.Substring(PASSWORD_HASH_PREFIX.Length).Split('$');
        if (parts.Length != 2) return false;

        byte[] salt;
        byte[] expected;
        // Malformed base64 throws FormatException, which becomes a failed match instead of an
        // exception inside the click handler.
        try
        {
            salt = Convert.FromBase64String(parts[0]);
            expected = Convert.FromBase64String(parts[1]);
        }
        catch (FormatException)
        {
            return false;
        }
        // Rfc2898DeriveBytes rejects salts shorter than 8 bytes, and an empty stored key would
        // make the comparison loop match any password.
        if (salt.Length < 8 || expected.Length == 0) return false;

        using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(password, salt, PASSWORD_HASH_ITERATIONS))
        {
            // Derives exactly as many bytes as were stored, so keys of another length can still be
            // compared.
            byte[] actual = kdf.GetBytes(expected.Length);
            int diff = 0;
            // ORs the XOR of every byte pair instead of returning at the first mismatch, so the
            // loop always runs the full length.
            for (int i = 0; i < expected.Length; i++)
            {
                diff |= actual[i] ^ expected[i];
            }
            return diff == 0;
        }
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        // Built here because a field initializer cannot read other instance fields.
        allMenus = new GameObject[]
        {
            Menu_MainMenu,
            Menu_Multiplayer,
            Menu_LoadingScreen,
            Menu_LandingPage,
            Menu_HowToPlay,
            Menu_FlatLaboratory,
            Menu_Experiments1,
            Menu_Experiments2,
            Menu_Experiments3,
            Menu_OpenWorld,
            Menu_QuitConfirmation,
            Menu_Settings,
            Menu_Notification,
            Menu_Quests,
            Menu_RegisterPlayer,
            Menu_LoginPlayer
        };
    }

    private void Start()
    {
        // The loading screen and every panel start hidden; the login state then decides which
        // panel appears first.
        ResetLoadingScreen();
        CloseAllMenus();

        // A value of 1 means the last session logged in and did not log out, so the login panel is
        // skipped.
        if (PlayerPrefs.GetInt(LOGGED_IN_KEY, 0) == 1)
        {
            StartCoroutine(AutoLoginFlow());
        }
        else
        {
            OpenMenu(Menu_LoginPlayer);
        }

        // The tip timer starts whatever the login state; ShowTipsRoutine only shows tips while
        // gameplay panels are visible.
        StartTipSystem();

    }

    private void Update()
    {
        HandleEscapeKey();
        // Runs every frame, so tagged name texts that become active later still receive the
        // username.
        UpdateUsernameTextsByTag();
    }

    private void HandleEscapeKey()
    {

        // The checks below close only one layer per Escape press.
        if (!Input.GetKeyDown(KeyCode.Escape))
            return;



        // 1) Eğer çıkış onay paneli açıksa, sadece onu otomatik kapat
        if (Menu_QuitConfirmation.activeSelf)
        {
            Menu_QuitConfirmation.SetActive(false);
            return;
        }

        // 2) Eğer Bildirim Paneli (Notification) açıksa, sadece onu otomatik kapat
        if (Menu_Notification.activeSelf)
        {
            Menu_Notification.SetActive(false);
            if (notificationCoroutine != null)
            {
                // The handle must be stopped and nulled first, because ProcessNotificationQueue
                // only starts a new message when it is null.
                StopCoroutine(notificationCoroutine);
                notificationCoroutine = null;
            }
            ProcessNotificationQueue();
            return;
        }



        // 3) En üstteki ana menüler/pages arası geçiş
        CloseCurrentMenuWithEscape();
    }


    /// <summary>
    /// The order of checks decides which panel wins when several are active. HowToPlay and Settings
    /// close on their own as overlays, while the gameplay sections all go through BackToMainMenu.
    /// </summary>
    private void CloseCurrentMenuWithEscape()
    {
        // 1) Login / Register / Loading / LandingPage zaten ESC ile kapatılmıyor:
        if (Menu_LoginPlayer.activeSelf || Menu_RegisterPlayer.activeSelf)
            return;
        if (Menu_LoadingScreen.activeSelf)
            return;
        if (Menu_LandingPage.activeSelf)
            return;

        // 2) Eğer HowToPlay paneli açıksa: Kapat ve Main Menu’ye dön
        if (Menu_HowToPlay.activeSelf)
        {
            Menu_HowToPlay.SetActive(false);
            if (!Menu_MainMenu.activeSelf)
                OpenMenu(Menu_MainMenu);
            return;
        }

        // 3) Eğer Settings paneli açıksa: Kapat ve Main Menu’ye dön
        if (Menu_Settings.activeSelf)
        {
            Menu_Settings.SetActive(false);
            if (!Menu_MainMenu.activeSelf)
                OpenMenu(Menu_MainMenu);
            return;
        }

        // 4) Eğer Quests paneli açıksa: BackToMainMenu() ile kapat
        if (Menu_Quests.activeSelf)
        {
            // BackToMainMenu closes every gameplay panel and experiment page together, not only
            // the one matched here.
            BackToMainMenu();
            return;
        }

        // 5) Eğer Multiplayer paneli açıksa: CloseGameplayMenus() + Main Menu
        if (Menu_Multiplayer.activeSelf)
        {
            BackToMainMenu();
            return;
        }

        // 6) Eğer Flat Laboratory paneli açıksa: CloseGameplayMenus() + Main Menu
        if (Menu_FlatLaboratory.activeSelf)
        {
            BackToMainMenu();
            return;
        }

        // 7) Eğer OpenWorld paneli açıksa: CloseGameplayMenus() + Main Menu
        if (Menu_OpenWorld.activeSelf)
        {
            BackToMainMenu();
            return;
        }

        // 8) Eğer deneyler sayfalarından biri açıksa:
        if (AnyExperimentPageActive())
        {
            BackToMainMenu();
            return;
        }

        // 9) En son olarak Main Menu açıkken ESC’e basılırsa çıkış onayı
        if (Menu_MainMenu.activeSelf)
        {
            // Reached only when none of the panels checked above is open.
            OpenQuitConfirmation();
        }
    }


    bool AnyExperimentPageActive()
    {
        // Null entries in the array are skipped.
        if (experimentPages == null) return false;
        foreach (GameObject page in experimentPages)
        {
            if (page != null && page.activeSelf)
                return true;
        }
        return false;
    }


    private void CloseAllMenus()
    {
        // Null slots are skipped, so unassigned inspector fields don't throw here.
        for (int i = 0; i < allMenus.Length; i++)
        {
            if (allMenus[i] != null && allMenus[i].activeSelf)
            {
                allMenus[i].SetActive(false);
            }
        }

    

        // Deney sayfalarını da kapat
        CloseAllExperimentPages();
    }

    /// <summary>
    /// Leaves the main menu, Settings, HowToPlay and login panels alone. Callers use it before
    /// opening a section, so that only one section shows at a time.
    /// </summary>
    private void CloseGameplayMenus()
    {
        if (Menu_Multiplayer.activeSelf)
        {
            Menu_Multiplayer.SetActive(false);
           
        }
        if (Menu_FlatLaboratory.activeSelf)
        {
            Menu_FlatLaboratory.SetActive(false);
        
        }

        if (Menu_OpenWorld.activeSelf)
        {
            Menu_OpenWorld.SetActive(false);
          
        }

        if (Menu_Quests.activeSelf)
        {
            Menu_Quests.SetActive(false);
          
        }

        // 👇 Deney sayfalarını da kapat
        CloseAllExperimentPages();
    }

    private void OpenMenu(GameObject menu)
    {
      
        // A null menu is ignored, which lets unassigned panels pass through without an exception.
        if (menu == null)
        {
            
            return;
        }
        menu.SetActive(true);
    }


    public void OnClick_Login()
    {
        // Registration trims its inputs the same way, so stray leading or trailing spaces still
        // match.
        string username = loginUsernameInput.text.Trim();
        string password = loginPasswordInput.text.Trim();

        // No stored username means no account has ever been registered.
        if (!PlayerPrefs.HasKey(USERNAME_KEY))
        {
            ShowNotification("Kayıtlı hesap bulunamadı", NotificationType.System);
            return;
        }

        string storedPassword = PlayerPrefs.GetString(PASSWORD_KEY);
        bool isHashed = storedPassword.StartsWith(PASSWORD_HASH_PREFIX, StringComparison.Ordinal);
        // On the plain-text branch, a stored "abcd" matches a typed "abcd" exactly.
        bool passwordMatches = isHashed
            ? VerifyPassword(password, storedPassword)
            : password == storedPassword;

        // The username is compared case-sensitively with an ordinary string equality.
        if (username != PlayerPrefs.GetString(USERNAME_KEY) ||
            !passwordMatches)
        {
            ShowNotification("Kullanıcı adı veya şifre yanlış", NotificationType.System);
            return;
        }

        // After a successful plain-text match, the stored value is replaced with a hash, so later
        // logins go through VerifyPassword.
        if (!isHashed)
        {
            PlayerPrefs.SetString(PASSWORD_KEY, HashPassword(password));
        }

        // Start reads this flag on the next launch to skip the login panel.
        PlayerPrefs.SetInt(LOGGED_IN_KEY, 1);
        PlayerPrefs.Save();

        StartCoroutine(LoginSuccessFlow());
    }

    private void UpdateUsernameTextsByTag()
    {
        // Does nothing until an account has been registered.
        if (!PlayerPrefs.HasKey(USERNAME_KEY)) return;

        string username = PlayerPrefs.GetString(USERNAME_KEY);

        // Looks up every active object tagged "Name" on each call; objects without a TMP_Text
        // component are skipped.
        GameObject[] objectsWithNameTag = GameObject.FindGameObjectsWithTag("Name");
        foreach (GameObject go in objectsWithNameTag)
        {
            TMP_Text textComponent = go.GetComponent<TMP_Text>();
            if (textComponent != null)
            {
                textComponent.text = username;
            }
        }
    }

    /// <summary>
    /// Takes about 5 seconds in total: the notification, a 1.5 s wait, all panels closed, the
    /// landing page for 3.5 s, then the main menu and a quest refresh.
    /// </summary>
    IEnumerator LoginSuccessFlow()
    {

        ShowNotification("Giriş başarılı", NotificationType.System);
        yield return new WaitForSeconds(1.5f);

        CloseAllMenus();

        Menu_LandingPage.SetActive(true);

        // LandingPage gösterilirken de username texts'lerini güncelle
        UpdateUsernameTextsByTag();

        yield return new WaitForSeconds(3.5f);

        Menu_LandingPage.SetActive(false);
        Menu_MainMenu.SetActive(true);

        QuestPageManager questManager = FindObjectOfType<QuestPageManager>();
        if (questManager != null)
        {
            questManager.ForceRefresh();
        }
    }



    /// <summary>
    /// Uses the same 3.5 s landing timing as LoginSuccessFlow, but shows no notification and does
    /// no quest refresh.
    /// </summary>
    IEnumerator AutoLoginFlow()
    {
        Menu_LandingPage.SetActive(true);

        // LandingPage gösterilirken username texts'lerini güncelle
        UpdateUsernameTextsByTag();

        yield return new WaitForSeconds(3.5f);

        Menu_LandingPage.SetActive(false);
        Menu_MainMenu.SetActive(true);
    }

    // =====================================================
    // REGISTER / LOGIN SWITCH
    // =====================================================

    public void OnClick_OpenRegister()
    {
        Menu_LoginPlayer.SetActive(false);
        OpenMenu(Menu_RegisterPlayer);
    }

    public void OnClick_Register()
    {
        string username = registerUsernameInput.text.Trim();
        string email = registerEmailInput.text.Trim();
        string password = registerPasswordInput.text.Trim();

        // For example, the username "ab" fails the length check, while "a@" passes the email
        // check, because only an '@' is required.
        if (username.Length < 3 || password.Length < 4 || !email.Contains("@"))
        {
            ShowNotification("Bilgileri düzgün doldurun", NotificationType.System);
            return;
        }

        PlayerPrefs.SetString(USERNAME_KEY, username);
        // The password is always stored hashed; only values written before the prefix existed are
        // plain text.
        PlayerPrefs.SetString(PASSWORD_KEY, HashPassword(password));
        PlayerPrefs.SetString(EMAIL_KEY, email);
        PlayerPrefs.Save();

        StartCoroutine(RegisterSuccessFlow());
    }
    /// <summary>
    /// Returns to the login panel after 2 s rather than logging in, so the new credentials have to
    /// be entered again.
    /// </summary>
    IEnumerator RegisterSuccessFlow()
    {
        // Görev sisteminin çalışması için kayıt bayrağı kaydediliyor
        PlayerPrefs.SetInt("HAS_REGISTERED", 1);
        PlayerPrefs.Save();

        ShowNotification("Kayıt başarılı!\nGiriş yapabilirsiniz", NotificationType.System);

        // Görev takibini güncelle
        QuestPageManager questManager = FindObjectOfType<QuestPageManager>();
        if (questManager != null)
        {
            questManager.ForceRefresh();
        }
        yield return new WaitForSeconds(2f);

        Menu_RegisterPlayer.SetActive(false);
        Menu_LoginPlayer.SetActive(true);
    }


    

    public void OnClick_OpenLogin()
    {
        Menu_RegisterPlayer.SetActive(false);
        OpenMenu(Menu_LoginPlayer);
    }

    public void OpenQuitConfirmation()
    {
        Menu_QuitConfirmation.SetActive(true);
    }

    public void CancelQuit()
    {
        Menu_QuitConfirmation.SetActive(false);
    }

    public void OnClick_DirectQuit()
    {
        // Player prefs yok, sadece uygulamayı kapat
        Application.Quit();
    }

    public void OnClick_LogoutAndQuit()
    {
        // Once the key is deleted, GetInt falls back to 0 on the next Start, so the login panel
        // appears.
        PlayerPrefs.DeleteKey(LOGGED_IN_KEY);
        PlayerPrefs.Save();

        StartCoroutine(LogoutThenQuit());
    }

    IEnumerator LogoutThenQuit()
    {
        CloseAllMenus();
        OpenMenu(Menu_LoginPlayer);

        // Empties the login fields before the 1.5 s pause and the quit.
        if (loginUsernameInput != null)
            loginUsernameInput.text = "";

        if (loginPasswordInput != null)
            loginPasswordInput.text = "";

       
        yield return new WaitForSeconds(1.5f);


        Application.Quit();
    }

    // =====================================================
    // EXPERİMENTS
    // =====================================================

    private void CloseAllExperimentPages()
    {
        if (experimentPages == null) return;

        for (int i = 0; i < experimentPages.Length; i++)
        {
            if (experimentPages[i] != null && experimentPages[i].activeSelf)
            {
                experimentPages[i].SetActive(false);
            }
        }
    }
    private void ShowExperimentPage(int index)
    {
        // Out-of-range indexes are ignored. Otherwise every page is closed first, so exactly one
        // page shows.
        if (experimentPages == null || index < 0 || index >= experimentPages.Length)
        {
            return;
        }
        CloseAllExperimentPages();
        experimentPages[index].SetActive(true);
    }

    public void NextExperimentPage()
    {
        // With three pages the index stops at 2; PreviousExperimentPage likewise stops at 0.
        if (currentExperimentPage < experimentPages.Length - 1)
        {
            currentExperimentPage++;
            ShowExperimentPage(currentExperimentPage);
        }
    }

    public void PreviousExperimentPage()
    {
        if (currentExperimentPage > 0)
        {
            currentExperimentPage--;
            ShowExperimentPage(currentExperimentPage);
        }
    }

    public void OpenExperiments()
    {
        CloseGameplayMenus();
        
        Menu_MainMenu.SetActive(false);
        // Every time the section opens, it starts again from the first experiment page.
        currentExperimentPage = 0;
        ShowExperimentPage(currentExperimentPage);
      
    }

    public void OpenOpenWorld()
    {
        // Same pattern as the other sections: close gameplay panels, hide the main menu, then open
        // the target panel.
        CloseGameplayMenus();
       
        Menu_MainMenu.SetActive(false);
        OpenMenu(Menu_OpenWorld);
    }

    public void OpenFlatLaboratory()
    {
        CloseGameplayMenus();
        
        Menu_MainMenu.SetActive(false);
        OpenMenu(Menu_FlatLaboratory);
    }

    // =====================================================
    // MULTIPLAYER
    // =====================================================

    public void OpenMultiplayer()
    {
        CloseGameplayMenus();
        Menu_MainMenu.SetActive(false);
        OpenMenu(Menu_Multiplayer);

        // The panel still opens, and a system notification is queued on top of it.
        ShowNotification(
            "Çok Oyunculu Çok Yakında\n\nÇok oyunculu deneyler henüz aktif değil.",
            NotificationType.System
        );
    }

    // =====================================================
    // TASKS
    // =====================================================

    public void OpenQuests()
    {
        CloseGameplayMenus();
        Menu_MainMenu.SetActive(false);
        OpenMenu(Menu_Quests);
        // Each of these navigation methods stores a flag of 1 in PlayerPrefs and saves straight
        // away.
        PlayerPrefs.SetInt("OPENED_QUESTS", 1);
        PlayerPrefs.Save();
    }

    public void BackToMainMenu()
    {
        CloseGameplayMenus();
        OpenMenu(Menu_MainMenu);
        PlayerPrefs.SetInt("BACK_TO_MAIN_MENU", 1);
        PlayerPrefs.Save();
    }

    // =====================================================
    // HOW TO PLAY
    // =====================================================

    public void OpenHowToPlay()
    {
     
        // Opens on top of the current panels without hiding the main menu.
        OpenMenu(Menu_HowToPlay);
        PlayerPrefs.SetInt("OPENED_HOWTOPLAY", 1);
        PlayerPrefs.Save();
    }
  

    public void OpenSettings()
    {
        OpenMenu(Menu_Settings);
        PlayerPrefs.SetInt("OPENED_SETTINGS", 1);
        PlayerPrefs.Save();
    }


    public void CloseOpenHowToPlay()
    {
         Menu_HowToPlay.SetActive(false);
        // The main menu is reopened only if it is hidden, as the Escape path does.
        if (!Menu_MainMenu.activeSelf)
        {
            OpenMenu(Menu_MainMenu);
        }
    }
    public void CloseOpenSettings()
    {
        Menu_Settings.SetActive(false);
        if (!Menu_MainMenu.activeSelf)
        {
            OpenMenu(Menu_MainMenu);
        }
    }


    // =====================================================
    // NOTIFICATION
    // =====================================================

    public enum NotificationType
    {
        System,
        Tip,
        Quest
    }


    public void ShowNotification(string message, NotificationType type = NotificationType.System)
    {
        // Ayarlara göre bildirim kontrolü
        if (SettingsManager.Instance != null)
        {
            bool shouldShow = true;

            switch (type)
            {
                case NotificationType.System:
                    shouldShow = SettingsManager.Instance.AreSystemNotificationsEnabled();
                    break;
                case NotificationType.Tip:
                    shouldShow = SettingsManager.Instance.AreTipNotificationsEnabled();
                    break;
                case NotificationType.Quest:
                    shouldShow = SettingsManager.Instance.AreQuestNotificationsEnabled();
                    break;
            }

            if (!shouldShow)
            {
                return;
            }
        }


        // Messages are shown one at a time, in the order they arrive.
        notificationQueue.Enqueue(message);

        if (notificationCoroutine == null)
        {
            ProcessNotificationQueue();
        }
    }


    private void ProcessNotificationQueue()
    {
        // Starts at most one display, and only when nothing is on screen.
        if (notificationQueue.Count > 0 && notificationCoroutine == null)
        {
            string message = notificationQueue.Dequeue();
            notificationCoroutine = StartCoroutine(ShowNotificationCoroutine(message));
        }
    }

    IEnumerator ShowNotificationCoroutine(string message)
    {
        notificationText.text = message;
        Menu_Notification.SetActive(true);

        // Each message stays for 2.5 s, so three messages sent together take about 7.5 s to show.
        yield return new WaitForSeconds(2.5f);

        Menu_Notification.SetActive(false);
        notificationCoroutine = null;

        // Chains straight to the next queued message once the handle is cleared.
        ProcessNotificationQueue();
    }

    private void StartTipSystem()
    {
        // Stops any running loop first, so calling this again never leaves two tip loops running.
        if (tipCoroutine != null)
        {
            StopCoroutine(tipCoroutine);
        }
        
        tipCoroutine = StartCoroutine(ShowTipsRoutine());
    }

    IEnumerator ShowTipsRoutine()
    {
        // The first tip appears no earlier than tipInterval seconds after the loop starts.
        yield return new WaitForSeconds(tipInterval);
        
        int tipIndex = 0;
        while (true)
        {
            // Ana menüde veya oyun sırasında ipucu göster
            if (Menu_MainMenu.activeSelf || 
                Menu_OpenWorld.activeSelf || 
                Menu_FlatLaboratory.activeSelf ||
                AnyExperimentPageActive())
            {
                ShowNotification(gameTips[tipIndex], NotificationType.Tip);
                // The index advances only when a tip is shown; with six tips, index 5 wraps to 0.
                tipIndex = (tipIndex + 1) % gameTips.Length;
            }
            
            yield return new WaitForSeconds(tipInterval);
        }
    }

    private void StopTipSystem()
    {
        if (tipCoroutine != null)
        {
            StopCoroutine(tipCoroutine);
            tipCoroutine = null;
        }
    }

    // =====================================================
    // SCENES
    // =====================================================

    private void ResetLoadingScreen()
    {
        // Puts the percentage back to "0" so a later load does not briefly show an old value.
        if (loadingPercentText != null)
            loadingPercentText.text = "0";

        if (Menu_LoadingScreen != null)
            Menu_LoadingScreen.SetActive(false);
    }

    /// <summary>
    /// The order matters: StopAllCoroutines also ends the notification display and any pending
    /// login or landing flow, and the load must start after it, or it would be stopped too.
    /// </summary>
    public void GoToScene(string sceneName)
    {
        StopTipSystem();
        CloseAllMenus();
        StopAllCoroutines();
        StartCoroutine(LoadSceneAsync(sceneName));



    }

    IEnumerator LoadSceneAsync(string sceneName)
    {
        Menu_LoadingScreen.SetActive(true);

        // The simulated progress rises by 0.5 per second, so this phase lasts about 2 seconds
        // before the real load begins.
        float progress = 0f;

        // UI için sahte yükleme
        while (progress < 1f)
        {
            progress += Time.deltaTime * 0.5f;
            loadingPercentText.text = Mathf.RoundToInt(progress * 100).ToString();
            yield return null;
        }

        AsyncOperation asyncLoad =
            SceneManager.LoadSceneAsync(sceneName);

        // While activation is held back, Unity stops progress at 0.9. Dividing by 0.9 maps the
        // value to 0-100, so 0.45 shows 50.
        asyncLoad.allowSceneActivation = false;
      

    while (!asyncLoad.isDone)
        {
            float realProgress = Mathf.Clamp01(asyncLoad.progress / 0.9f);
            loadingPercentText.text = Mathf.RoundToInt(realProgress * 100).ToString();

         

            // Once 0.9 is reached, the screen shows 100 and waits 0.5 s before activation is
            // allowed; isDone turns true only after the scene activates.
            if (asyncLoad.progress >= 0.9f)
            {
                loadingPercentText.text = "100";
              
                yield return new WaitForSeconds(0.5f);
                asyncLoad.allowSceneActivation = true;
            }

            yield return null;
        }
    }

    // =========================
    // DENEY BUTONLARI
    // =========================

    public void DeneyCokYakinda()
    {
        // These button handlers only queue a system notification.
        ShowNotification(
            "Deney Çok Yakında\n\nBu deney şu an aktif değil.",
            NotificationType.System
        );
    }

    public void AcikDunyaLaboratuvariCokYakinda()
    {
        ShowNotification(
            "Açık Dünya Laboratuvarı Çok Yakında\n\nBu açık dünya laboratuvarı deneyleri şu an aktif değil.",
            NotificationType.System
        );
    }

    public void DuzLaboratuvariCokYakinda()
    {
        ShowNotification(
            "Düz Laboratuvar Çok Yakında\n\nBu düz laboratuvar deneyleri şu an aktif değil.",
            NotificationType.System
        );
    }

    private void OnDestroy()
    {
        StopTipSystem();
        
        // Stops both coroutines and empties the queue, so nothing keeps running against a
        // destroyed object.
        if (notificationCoroutine != null)
        {
            StopCoroutine(notificationCoroutine);
            notificationCoroutine = null;
        }
        
        usernameTextCache.Clear();
        notificationQueue.Clear();
    }

    /// <summary>
    /// Initialized when the object is constructed, so it exists before Awake or Start can queue a
    /// message.
    /// </summary>
    private Queue<string> notificationQueue = new Queue<string>();
}
