/*
 * Shows a paged list of fixed quests and announces each quest the first time it is found complete.
 * Each quest holds a condition that reads PlayerPrefs flags, counters or play time when it is
 * checked. Awake builds the list and loads the IDs of quests already announced. Every
 * refreshInterval seconds, Update re-sorts the list with unfinished quests first, redraws the
 * current page into the slot arrays, and shows a popup for any quest that is newly complete. The
 * announced IDs are saved as one comma-joined string so a popup is not repeated in later sessions.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Collections.Generic;
using System.Linq;

public class QuestPageManager : MonoBehaviour
{
    [Header("UI")]
    public TMP_Text pageIndicatorText;
    /// <summary>
    /// These three arrays run in parallel by slot, using indices 0 to questsPerPage-1, so each
    /// needs at least questsPerPage elements.
    /// </summary>
    public TMP_Text[] questTitleTexts;
    public TMP_Text[] questDescTexts;
    public Image[] questStatusImages;

    [Header("Icons")]
    public Sprite tickSprite;
    public Sprite crossSprite;

    [Header("Settings")]
    public int questsPerPage = 8;
    public float refreshInterval = 0.5f;

    [Header("Notification")]
    public GameObject menuNotifying;
    public TMP_Text notificationText;

    private List<QuestData> allQuests = new List<QuestData>();
    private int currentPage = 0;
    private float refreshTimer = 0f;
    /// <summary>
    /// Holds the IDs of quests whose completion has already been handled. LoadNotifiedQuests
    /// replaces this set when a saved value exists.
    /// </summary>
    private HashSet<string> completedQuestsNotified = new HashSet<string>();

    // PlayerPrefs anahtarları
    private const string PREF_TOTAL_PLAY_TIME = "TOTAL_PLAY_TIME";
    private const string PREF_HAS_REGISTERED = "HAS_REGISTERED";
    private const string PREF_LOGGED_IN = "LOGGED_IN";
    private const string PREF_NOTIFIED_QUESTS = "NOTIFIED_QUESTS";

    void Awake()
    {
        CreateQuests();
        LoadNotifiedQuests();
    }

    void OnEnable()
    {
        // Opening the panel sets the flag that quest_questpage checks, so that quest is found
        // complete on the next timed check.
        PlayerPrefs.SetInt("OPENED_QUESTS", 1);
        PlayerPrefs.Save();
        RefreshPage();
    }

    void Update()
    {
        // Oyun süresi SettingsManager'da sayılır, sayfa kapalıyken de
        refreshTimer += Time.deltaTime;
        if (refreshTimer >= refreshInterval)
        {
            // The timer is reset to zero rather than reduced, so any time past the interval is
            // dropped.
            refreshTimer = 0f;
            RefreshPage();
            CheckForNewCompletions();
        }
    }

    void CheckForNewCompletions()
    {
        foreach (var quest in allQuests)
        {
            // Once an ID is in the set, that quest is skipped, so each quest is handled once. If
            // several quests complete in one tick, each writes the popup text in turn and only the
            // last one stays visible.
            if (quest.IsCompleted() && !completedQuestsNotified.Contains(quest.id))
            {
                ShowQuestCompletedNotification(quest);
                completedQuestsNotified.Add(quest.id);
                SaveNotifiedQuests();
            }
        }
    }

    void ShowQuestCompletedNotification(QuestData quest)
    {
        // The quest is still added to the set by the caller, so a completion that happens while
        // notifications are off is never shown later. If there is no SettingsManager instance, the
        // popup is shown.
        if (SettingsManager.Instance != null && !SettingsManager.Instance.AreQuestNotificationsEnabled()) return;

        if (menuNotifying != null && notificationText != null)
        {
            menuNotifying.SetActive(true);
            notificationText.text = $"Görev Tamamlandı!\n{quest.title}";
            
            // 3 saniye sonra gizle
            CancelInvoke(nameof(HideNotification));
            Invoke(nameof(HideNotification), 3f);
        }
    }

    void HideNotification()
    {
        if (menuNotifying != null)
        {
            menuNotifying.SetActive(false);
        }
    }

    void LoadNotifiedQuests()
    {
        string notified = PlayerPrefs.GetString(PREF_NOTIFIED_QUESTS, "");
        if (!string.IsNullOrEmpty(notified))
        {
            // The split gives back the IDs joined by SaveNotifiedQuests. This works because no
            // quest ID contains a comma.
            string[] ids = notified.Split(',');
            completedQuestsNotified = new HashSet<string>(ids);
        }
    }

    void SaveNotifiedQuests()
    {
        // The whole set is rewritten and saved each time a quest is added to it.
        string notified = string.Join(",", completedQuestsNotified);
        PlayerPrefs.SetString(PREF_NOTIFIED_QUESTS, notified);
        PlayerPrefs.Save();
    }

    void CreateQuests()
    {
        // Clearing first means a repeat call rebuilds the list without duplicates.
        allQuests.Clear();

        // Hoş Geldin
        allQuests.Add(new QuestData("quest_welcome", "★ Hoş Geldin!", "İlk kez oyuna giriş yap",
            () => PlayerPrefs.GetInt(PREF_LOGGED_IN, 0) == 1));

        // Kayıt Ol
        allQuests.Add(new QuestData("quest_register", "✓ Kayıt Ol", "Hesabını oluştur ve topluluğa katıl",
            () => PlayerPrefs.GetInt(PREF_HAS_REGISTERED, 0) == 1));

        // İlk Deney
        allQuests.Add(new QuestData("quest_first_exp", "→ İlk Adım", "İlk deneyini tamamla",
            () => PlayerPrefs.GetInt("TOTAL_EXPERIMENTS", 0) >= 1));

        // Öğrenmeye Başla
        allQuests.Add(new QuestData("quest_howto", "♦ Öğrenmeye Başla", "Nasıl Oynanır bölümünü ziyaret et",
            () => PlayerPrefs.GetInt("OPENED_HOWTOPLAY", 0) == 1));

        // Ayarları Keşfet
        allQuests.Add(new QuestData("quest_settings", "⚙ Ayarları Keşfet", "Ayarlar menüsünü aç ve incele",
            () => PlayerPrefs.GetInt("OPENED_SETTINGS", 0) == 1));

        // Görev Avcısı
        allQuests.Add(new QuestData("quest_questpage", "♣ Görev Avcısı", "Görevler sayfasını kontrol et",
            () => PlayerPrefs.GetInt("OPENED_QUESTS", 0) == 1));

        // Oyun Süreleri
        allQuests.Add(new QuestData("quest_time_10m", "⏱ Öğrenci", "Oyunda 10 dakika geçir",
            () => PlayerPrefs.GetFloat(PREF_TOTAL_PLAY_TIME, 0f) >= 600f));

        allQuests.Add(new QuestData("quest_time_30m", "⏱ Meraklı", "Oyunda 30 dakika geçir",
            () => PlayerPrefs.GetFloat(PREF_TOTAL_PLAY_TIME, 0f) >= 1800f));

        allQuests.Add(new QuestData("quest_time_1h", "⏱ Araştırmacı", "Oyunda 1 saat geçir",
            () => PlayerPrefs.GetFloat(PREF_TOTAL_PLAY_TIME, 0f) >= 3600f));

        allQuests.Add(new QuestData("quest_time_2h", "⏱ Uzman", "Oyunda 2 saat geçir",
            () => PlayerPrefs.GetFloat(PREF_TOTAL_PLAY_TIME, 0f) >= 7200f));

        allQuests.Add(new QuestData("quest_time_5h", "⏱ Profesör", "Oyunda 5 saat geçir",
            () => PlayerPrefs.GetFloat(PREF_TOTAL_PLAY_TIME, 0f) >= 18000f));

        // Deney Serileri
        allQuests.Add(new QuestData("quest_exp_5", "⚗ Deney Başlangıcı", "5 farklı deney yap",
            () => PlayerPrefs.GetInt("TOTAL_EXPERIMENTS", 0) >= 5));

        allQuests.Add(new QuestData("quest_exp_10", "⚗ Deney Tutkunu", "10 deney tamamla",
            () => PlayerPrefs.GetInt("TOTAL_EXPERIMENTS", 0) >= 10));

        allQuests.Add(new QuestData("quest_exp_20", "⚗ Bilim İnsanı", "20 deney gerçekleştir",
            () => PlayerPrefs.GetInt("TOTAL_EXPERIMENTS", 0) >= 20));

        allQuests.Add(new QuestData("quest_exp_50", "⚗ Laboratuvar Ustası", "50 deney tamamla",
            () => PlayerPrefs.GetInt("TOTAL_EXPERIMENTS", 0) >= 50));

        // Başarı Serileri
        allQuests.Add(new QuestData("quest_success_1", "✓ İlk Başarı", "Bir deneyi başarıyla tamamla",
            () => PlayerPrefs.GetInt("SUCCESSFUL_EXPERIMENTS", 0) >= 1));

        allQuests.Add(new QuestData("quest_success_5", "✓ Başarı Serisi", "5 başarılı deney yap",
            () => PlayerPrefs.GetInt("SUCCESSFUL_EXPERIMENTS", 0) >= 5));

        allQuests.Add(new QuestData("quest_success_10", "✓ Mükemmeliyetçi", "10 başarılı deney tamamla",
            () => PlayerPrefs.GetInt("SUCCESSFUL_EXPERIMENTS", 0) >= 10));

        // Tamamlanmamış görevleri önce göster
        allQuests = allQuests.OrderBy(q => q.IsCompleted()).ToList();
    }

    void RefreshPage()
    {
        // Listeyi yeniden sırala - tamamlanmamış görevleri her zaman önce göster
        allQuests = allQuests.OrderBy(q => q.IsCompleted()).ToList();

        // With 18 quests and 8 per page, 18 / 8.0 = 2.25, which rounds up to 3.
        int totalPages = Mathf.CeilToInt(allQuests.Count / (float)questsPerPage);
        pageIndicatorText.text = $"Sayfa {currentPage + 1} / {totalPages}";

        for (int i = 0; i < questsPerPage; i++)
        {
            // On the second page (currentPage 1), slot 3 shows quest 1 × 8 + 3 = 11.
            int questIndex = (currentPage * questsPerPage) + i;

            // Slots past the end of the list, such as slots 2 to 7 on the last of 3 pages, are
            // blanked and their icons hidden.
            if (questIndex < allQuests.Count)
            {
                QuestData quest = allQuests[questIndex];
                questTitleTexts[i].text = quest.title;
                questDescTexts[i].text = quest.description;

                bool completed = quest.IsCompleted();
                questStatusImages[i].sprite = completed ? tickSprite : crossSprite;
                questStatusImages[i].enabled = true;

                // Tamamlanmış görevleri gri yap
                Color textColor = completed ? new Color(0.6f, 0.6f, 0.6f, 1f) : Color.white;
                questTitleTexts[i].color = textColor;
                questDescTexts[i].color = textColor;
            }
            else
            {
                questTitleTexts[i].text = "";
                questDescTexts[i].text = "";
                questStatusImages[i].sprite = null;
                questStatusImages[i].enabled = false;
            }
        }
    }

    public void NextPage()
    {
        // The page advances only if it would start before the end of the list. From page index 1,
        // 2 × 8 = 16 < 18 allows moving to index 2. From index 2, 24 < 18 fails.
        if ((currentPage + 1) * questsPerPage < allQuests.Count)
        {
            currentPage++;
            RefreshPage();
        }
    }

    public void PreviousPage()
    {
        if (currentPage > 0)
        {
            currentPage--;
            RefreshPage();
        }
    }

    public void ForceRefresh()
    {
        RefreshPage();
    }

    /// <summary>
    /// The condition is stored rather than its result, so IsCompleted always reflects the
    /// PlayerPrefs values at the moment it is called.
    /// </summary>
    public class QuestData
    {
        public string id;
        public string title;
        public string description;
        private Func<bool> completionCondition;

        public QuestData(string id, string title, string description, Func<bool> condition)
        {
            this.id = id;
            this.title = title;
            this.description = description;
            this.completionCondition = condition;
        }

        public bool IsCompleted()
        {
            // A quest built with a null condition always counts as not completed.
            return completionCondition?.Invoke() ?? false;
        }
    }
}
