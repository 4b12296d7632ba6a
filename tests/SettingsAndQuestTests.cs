/*
 * Checks the quests page, the settings panel and click sounds in the main menu through the
 * example's printed state and its prefs file. NearlyTenMinutes seeds a logged-in player with
 * stored play time and two quests already announced, so timing and notices can be tested.
 * InSettings waits out the landing page and opens settings before the given commands. Several
 * tests read the prefs file, and in some cases run the example a second time, to check what was
 * stored.
 */
using System.IO;
using System.Linq;
using Xunit;

public class SettingsAndQuestTests
{
    /// <summary>
    /// 595.5 seconds of play time are stored, with the two listed quests marked as already
    /// announced.
    /// </summary>
    const string NearlyTenMinutes = """
        {"ints":{"LOGGED_IN":1},"floats":{"TOTAL_PLAY_TIME":595.5},"strings":{"NOTIFIED_QUESTS":"quest_welcome,quest_questpage"}}
        """;

    static string[] InSettings(string prefs, params string[] commands)
    {
        // The 3.6 second wait lets the stored login give way to the main menu before settings is
        // opened.
        return Run.Shows(Run.Example(prefs, "MainMenu", new[] { "wait 3.6", "click OpenSettings" }.Concat(commands).ToArray()));
    }

    [Fact]
    public void QuestsListUnfinishedFirstByPageAndNoticeACompletion()
    {
        string prefs = Run.Prefs(NearlyTenMinutes);
        // PreviousPage on page 1 and a third NextPage on page 3 both leave the page unchanged.
        string[] shows = Run.Shows(Run.Example(prefs, "MainMenu", "wait 3.6", "click OpenQuests", "click PreviousPage",
            "show", "click NextPage", "click NextPage", "click NextPage", "show", "wait 1.6", "show", "click PreviousPage",
            "show", "wait 3", "show", "click BackToMainMenu", "wait 10", "click OpenQuests"));
        Assert.Contains("\"Sayfa 1 / 3\"", shows[0]);
        // Page 1 shows eight cross sprites, because unfinished quests are listed first.
        Assert.Equal(8, shows[0].Split("<crossSprite>").Length - 1);
        Assert.Contains("\"Sayfa 3 / 3\"", shows[1]);
        Assert.Contains("title \"★ Hoş Geldin!\" color 0.6", shows[1]);
        Assert.Equal(2, shows[1].Split("<tickSprite>").Length - 1);
        // By this show, 3.6 + 1.6 = 5.2 seconds have passed, so the stored 595.5 has become about
        // 600.7.
        Assert.Contains("notificationText \"Görev Tamamlandı!\\n⏱ Öğrenci\"", shows[2]);
        Assert.Contains("\"Sayfa 2 / 3\"", shows[3]);
        // Back on page 2, Quest8 now has the 0.6 color that the finished welcome quest has.
        Assert.Contains("Quest8\n      title \"⏱ Öğrenci\" color 0.6", shows[3]);
        Assert.DoesNotContain("menuNotifying", shows[4]);
        // The waits add up to 3.6 + 1.6 + 3 + 10 = 18.2 seconds, so 595.5 becomes about 613.7 in
        // the file.
        Assert.Matches("\"TOTAL_PLAY_TIME\": 61[0-9]", File.ReadAllText(prefs));
    }

    [Fact]
    public void QuestCompletionIsNoticedOnceAcrossRuns()
    {
        string prefs = Run.Prefs(NearlyTenMinutes);
        string first = Run.Example(prefs, "MainMenu", "wait 3.6", "click OpenQuests", "wait 1.6", "show", "wait 5", "show");
        // The second run uses the same prefs file, so the announced quest stored by the first run
        // is not announced again.
        string second = Run.Example(prefs, "MainMenu", "wait 3.6", "click OpenQuests", "wait 1.6", "show");
        Assert.Equal(1, first.Split("Görev Tamamlandı!").Length - 1);
        Assert.DoesNotContain("Görev Tamamlandı!", second);
    }

    [Fact]
    public void QualityIsAppliedAndStoredAtOnceAndFpsIsClampedOrDefaulted()
    {
        string prefs = Run.Prefs(Run.LoggedIn);
        // The inputs are an fps limit above the range and a non-number.
        string[] shows = InSettings(prefs, "select qualityDropdown 3", "show", "type fpsLimitInput 500", "show",
            "type fpsLimitInput abc", "show");
        Assert.Contains("quality 3", shows[0]);
        Assert.Contains("qualityDropdown = 3\n      captionText \"Ultra\"", shows[0]);
        // The quality is stored as soon as it is selected, with no save button pressed.
        Assert.Contains("\"SETTINGS_Quality\": 3", File.ReadAllText(prefs));
        // 500 is clamped to 300, and the limit applied is 300 too.
        Assert.Contains("fpsLimitInput [300]", shows[1]);
        Assert.Contains("fps 300", shows[1]);
        // Non-numeric input falls back to 60.
        Assert.Contains("fpsLimitInput [60]", shows[2]);
        Assert.Contains("fps 60", shows[2]);
    }

    [Fact]
    public void StoredQualityOutOfRangeIsClampedAtStart()
    {
        // A stored quality of 7 is clamped to 3 when the scene starts, without any login.
        Assert.Contains("quality 3", Run.Example(Run.Prefs("""{"ints":{"SETTINGS_Quality":7}}"""), "MainMenu", "show"));
    }

    [Fact]
    public void AudioButtonsToggleMusicClickSoundsAndVolume()
    {
        string[] shows = InSettings(Run.Prefs(Run.LoggedIn), "show", "click bgMusicButton", "click clickSoundButton",
            "click gameSoundsButton", "show");
        // Before any click, music and UI audio are on, and the game sounds icon shows on.
        Assert.Contains("\nbackgroundMusicObject\n", shows[0]);
        Assert.Contains("\nuiAudioManagerObject\n", shows[0]);
        Assert.Contains("gameSoundsIcon <audioOnIcon>", shows[0]);
        Assert.DoesNotContain("\nbackgroundMusicObject\n", shows[1]);
        Assert.DoesNotContain("\nuiAudioManagerObject\n", shows[1]);
        foreach (string icon in new[] { "bgMusicIcon", "clickSoundIcon", "gameSoundsIcon" })
            Assert.Contains(icon + " <audioOffIcon>", shows[1]);
        // Turning off game sounds sets the volume to 0.
        Assert.Contains("volume 0", shows[1]);
    }

    [Fact]
    public void NotificationButtonsAreStoredAtOnceAndObeyed()
    {
        string prefs = Run.Prefs(Run.LoggedIn);
        string[] shows = InSettings(prefs, "click systemNotificationsButton", "click tipNotificationsButton",
            "click questNotificationsButton", "show", "click CloseOpenSettings", "click OpenMultiplayer", "show",
            "click BackToMainMenu", "wait 42.5", "show", "click OpenQuests", "wait 1.1", "show");
        string stored = File.ReadAllText(prefs);
        foreach (string type in new[] { "system", "tip", "quest" })
        {
            Assert.Contains(type + "NotificationsIcon <notificationOffIcon>", shows[0]);
            // Builds names such as SETTINGS_SystemNotifications, each stored as 0 at once.
            Assert.Contains($"\"SETTINGS_{char.ToUpper(type[0]) + type[1..]}Notifications\": 0", stored);
        }
        Assert.DoesNotContain("Menu_Notification", shows[1]);
        Assert.DoesNotContain("Menu_Notification", shows[2]);
        Assert.DoesNotContain("Görev Tamamlandı!", shows[3]);
    }

    [Fact]
    public void KeyAssignmentBindsTheNextKeyOrIsCancelled()
    {
        // A K pressed after the Crouch assignment is cancelled binds nothing, so Crouch only
        // becomes K on the second try.
        string[] shows = InSettings(Run.Prefs(Run.LoggedIn), "click StartKeyAssignment Jump", "show", "key J", "wait 0.1", "show",
            "click StartKeyAssignment Crouch", "click CancelKeyAssignment", "show", "key K", "click StartKeyAssignment Crouch",
            "key K", "show");
        Assert.Contains("keyAssignmentInfoText \"Zıpla için yeni tuşa basın...\"", shows[0]);
        Assert.Contains("jumpKeyText [J]", shows[1]);
        Assert.DoesNotContain("keyAssignmentPanel", shows[1]);
        Assert.DoesNotContain("keyAssignmentPanel", shows[2]);
        // After the cancel, Crouch keeps LeftControl.
        Assert.Contains("crouchKeyText [LeftControl]", shows[2]);
        Assert.Contains("crouchKeyText [K]", shows[3]);
    }

    [Fact]
    public void KeyAssignmentSkipsMouseRefusesBoundKeysAndEscapeCancels()
    {
        // Mouse0 is skipped while waiting, so the following K becomes the Jump key.
        string[] shows = InSettings(Run.Prefs(Run.LoggedIn), "click StartKeyAssignment Jump", "key Mouse0", "key K",
            "show", "click StartKeyAssignment Jump", "key W", "show", "click StartKeyAssignment Jump", "key Escape",
            "key L", "show");
        Assert.Contains("jumpKeyText [K]", shows[0]);
        // W is refused because Forward already uses it, and both bindings stay as they were.
        Assert.Contains("Bu tuş zaten İleri için kullanılıyor!", shows[1]);
        Assert.Contains("jumpKeyText [K]", shows[1]);
        Assert.Contains("forwardKeyText [W]", shows[1]);
        Assert.Contains("jumpKeyText [K]", shows[2]);
        // Escape cancels the assignment, so the L after it binds nothing.
        Assert.DoesNotContain("keyAssignmentPanel", shows[2]);
    }

    [Fact]
    public void SavedSettingsLoadOnTheNextRunAndResetRestoresDefaults()
    {
        string prefs = Run.Prefs(Run.LoggedIn);
        string[] shows = InSettings(prefs, "click bgMusicButton", "click StartKeyAssignment Jump", "key J",
            "click SaveAllSettings", "show");
        // The second InSettings run below starts a new process with the same prefs file, so it
        // sees what SaveAllSettings stored.
        Assert.Contains("Ayarlar başarıyla kaydedildi!", shows[0]);

        shows = InSettings(prefs, "show", "click ResetToDefaults", "show");
        Assert.DoesNotContain("\nbackgroundMusicObject\n", shows[0]);
        Assert.Contains("bgMusicIcon <audioOffIcon>", shows[0]);
        Assert.Contains("jumpKeyText [J]", shows[0]);
        Assert.Contains("\nbackgroundMusicObject\n", shows[1]);
        Assert.Contains("jumpKeyText [Space]", shows[1]);
        Assert.Contains("Ayarlar varsayılana döndürüldü!", shows[1]);
    }

    [Fact]
    public void EveryButtonClickPlaysOneSoundAlsoAfterASceneLoadUnlessSoundIsOff()
    {
        // Click sounds are counted per block, that is, between two shows. The clicks toggle click
        // sounds and game sounds off and on, then load the Game scene and click there.
        string[] shows = Run.Shows(Run.Example(Run.Prefs(Run.LoggedIn), "MainMenu", "wait 3.6", "click OpenSettings",
            "show", "click clickSoundButton", "click CloseOpenSettings", "show", "click OpenSettings",
            "click clickSoundButton", "click gameSoundsButton", "click CloseOpenSettings", "show", "click OpenSettings",
            "click gameSoundsButton", "click CloseOpenSettings", "click OpenOpenWorld", "click GoToScene Game", "wait 3",
            "show", "key Escape", "click ResumeGame", "show"));
        Assert.Equal(1, Run.Sounds(shows[0]));
        Assert.Equal(1, Run.Sounds(shows[1]));
        Assert.Equal(1, Run.Sounds(shows[2]));
        // Five clicks in this block give three sounds.
        Assert.Equal(3, Run.Sounds(shows[3]));
        // A click in the Game scene still plays its sound after the scene load.
        Assert.Equal(1, Run.Sounds(shows[4]));
    }
}
