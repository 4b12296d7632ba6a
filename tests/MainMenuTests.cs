/*
 * Checks the main menu scene through the example's printed state and its prefs file. Covered here
 * are registration and login (including stored password hashes), the landing page and main menu
 * after login, and the panels opened by menu buttons. The file also covers the order in which
 * Escape closes things, the quit and logout paths, the notification queue and scene loading. Each
 * run gets its own prefs file from Run.Prefs, some pre-filled with an account or a login. The
 * tests read that file afterwards to see what was stored.
 */
using System.IO;
using System.Linq;
using Xunit;

public class MainMenuTests
{
    [Fact]
    public void RegisterRefusesBadInputThenStoresHashedAccountAndOpensLogin()
    {
        string prefs = Run.Prefs();
        // This first attempt differs from the second one only in the username, so the rejection
        // here stops registration and writes no account.
        string[] shows = Run.Shows(Run.Example(prefs, "MainMenu", "click OnClick_OpenRegister",
            "type registerUsernameInput al", "type registerEmailInput ali@lab.com", "type registerPasswordInput 12345",
            "click OnClick_Register", "show"));
        Assert.Contains("Bilgileri düzgün doldurun", shows[0]);
        Assert.DoesNotContain("USER_USERNAME", File.ReadAllText(prefs));

        shows = Run.Shows(Run.Example(prefs, "MainMenu", "click OnClick_OpenRegister",
            "type registerUsernameInput ali", "type registerEmailInput ali@lab.com", "type registerPasswordInput 12345",
            "click OnClick_Register", "show", "wait 2.1", "show"));
        // The success message appears while the register panel is still open; the login panel
        // replaces it only after about two seconds.
        Assert.Contains("Kayıt başarılı!", shows[0]);
        Assert.Contains("Menu_RegisterPlayer", shows[0]);
        Assert.Contains("Menu_LoginPlayer", shows[1]);
        Assert.DoesNotContain("Menu_RegisterPlayer", shows[1]);
        string stored = File.ReadAllText(prefs);
        Assert.Contains("\"USER_USERNAME\": \"ali\"", stored);
        // The password is stored with a pbkdf2$ prefix, not as the typed text.
        Assert.Contains("\"USER_PASSWORD\": \"pbkdf2$", stored);
        Assert.Contains("\"USER_EMAIL\": \"ali@lab.com\"", stored);
        Assert.Contains("\"HAS_REGISTERED\": 1", stored);
    }

    [Fact]
    public void LoginChecksAccountThenShowsLandingPageAndMainMenu()
    {
        string prefs = Run.Prefs();
        // The first login is tried with no account stored; the 2.6 second waits space out each
        // attempt before the next inputs are typed.
        string[] shows = Run.Shows(Run.Example(prefs, "MainMenu", "click OnClick_Login", "show", "wait 2.6",
            "click OnClick_OpenRegister", "type registerUsernameInput ali", "type registerEmailInput ali@lab.com",
            "type registerPasswordInput 12345", "click OnClick_Register", "wait 2.6",
            "type loginUsernameInput ali", "type loginPasswordInput 54321", "click OnClick_Login", "show", "wait 2.6",
            "type loginPasswordInput 12345", "click OnClick_Login", "show", "wait 1.6", "show", "wait 3.5", "show"));
        Assert.Contains("Kayıtlı hesap bulunamadı", shows[0]);
        Assert.Contains("Kullanıcı adı veya şifre yanlış", shows[1]);
        Assert.Contains("Giriş başarılı", shows[2]);
        // After a correct login, the landing page shows the username first and then gives way to
        // the main menu a few seconds later.
        Assert.Contains("Menu_LandingPage\n    Name \"ali\"", shows[3]);
        Assert.Contains("Menu_MainMenu\n    Name \"ali\"", shows[4]);
        Assert.DoesNotContain("Menu_LandingPage", shows[4]);
        Assert.Contains("\"LOGGED_IN\": 1", File.ReadAllText(prefs));
    }

    /// <summary>
    /// Each stored value starts with the hash prefix but is malformed, and each must fail like a
    /// wrong password.
    /// </summary>
    [Theory]
    [InlineData("pbkdf2$AAAAAAAAAAAAAAAAAAAAAA==")]
    [InlineData("pbkdf2$not-base64$AAAA")]
    [InlineData("pbkdf2$AAAA$AAAAAAAAAAA=")]
    public void MalformedStoredHashRefusesLogin(string stored)
    {
        string prefs = Run.Prefs($$$"""{"strings":{"USER_USERNAME":"ali","USER_PASSWORD":"{{{stored}}}"}}""");
        string output = Run.Example(prefs, "MainMenu", "type loginUsernameInput ali", "type loginPasswordInput 12345",
            "click OnClick_Login", "show");
        Assert.Contains("Kullanıcı adı veya şifre yanlış", output);
        // A refused login must not write the login flag.
        Assert.DoesNotContain("LOGGED_IN", File.ReadAllText(prefs));
    }

    [Fact]
    public void MatchingPlainStoredPasswordLogsInAndIsReplacedByItsHash()
    {
        // The account is stored with a plain-text password rather than a hash.
        string prefs = Run.Prefs("""{"strings":{"USER_USERNAME":"ali","USER_PASSWORD":"12345"}}""");
        string output = Run.Example(prefs, "MainMenu", "type loginUsernameInput ali", "type loginPasswordInput 12345",
            "click OnClick_Login", "show");
        Assert.Contains("Giriş başarılı", output);
        // After a match, the plain value is rewritten as a pbkdf2$ hash.
        Assert.Contains("\"USER_PASSWORD\": \"pbkdf2$", File.ReadAllText(prefs));
    }

    [Fact]
    public void StoredLoginShowsLandingPageThenMainMenuAtStart()
    {
        // A stored login skips the login panel and goes straight to the landing page with the
        // stored name.
        string[] shows = Run.Shows(Run.Example(Run.Prefs(Run.LoggedIn), "MainMenu", "show", "wait 3.6", "show"));
        Assert.Contains("Menu_LandingPage\n    Name \"ali\"", shows[0]);
        Assert.DoesNotContain("Menu_LoginPlayer", shows[0]);
        Assert.Contains("Menu_MainMenu", shows[1]);
        Assert.DoesNotContain("Menu_LandingPage", shows[1]);
    }

    [Fact]
    public void RegisterAndLoginPanelsSwitch()
    {
        string[] shows = Run.Shows(Run.Example(Run.Prefs(), "MainMenu", "click OnClick_OpenRegister", "show",
            "click OnClick_OpenLogin", "show"));
        Assert.Contains("Menu_RegisterPlayer", shows[0]);
        Assert.DoesNotContain("Menu_LoginPlayer", shows[0]);
        Assert.Contains("Menu_LoginPlayer", shows[1]);
        Assert.DoesNotContain("Menu_RegisterPlayer", shows[1]);
    }

    [Fact]
    public void MenusOpenTheirPanelsAndStoreTheirFlags()
    {
        // steps and panels are parallel arrays: after each click a show follows, so shows[i] must
        // contain panels[i].
        string[] steps =
        {
            "OpenExperiments", "PreviousExperimentPage", "NextExperimentPage", "NextExperimentPage", "NextExperimentPage",
            "PreviousExperimentPage", "BackToMainMenu", "OpenOpenWorld", "BackToMainMenu", "OpenFlatLaboratory", "BackToMainMenu", "OpenMultiplayer",
            "BackToMainMenu", "OpenQuests", "BackToMainMenu", "OpenHowToPlay", "CloseOpenHowToPlay", "OpenSettings",
            "CloseOpenSettings",
        };
        // Previous on the first experiment page keeps page 1, and Next past page 3 keeps page 3.
        string[] panels =
        {
            "Menu_Experiments1", "Menu_Experiments1", "Menu_Experiments2", "Menu_Experiments3", "Menu_Experiments3",
            "Menu_Experiments2", "Menu_MainMenu", "Menu_OpenWorld", "Menu_MainMenu", "Menu_FlatLaboratory", "Menu_MainMenu", "Menu_Multiplayer",
            "Menu_MainMenu", "Menu_Quests", "Menu_MainMenu", "Menu_HowToPlay", "Menu_MainMenu", "Menu_Settings",
            "Menu_MainMenu",
        };
        string prefs = Run.Prefs(Run.LoggedIn);
        string[] shows = Run.Shows(Run.Example(prefs, "MainMenu",
            new[] { "wait 3.6" }.Concat(steps.SelectMany(step => new[] { "click " + step, "show" })).ToArray()));
        for (int i = 0; i < steps.Length; i++)
            Assert.Contains("\n  " + panels[i] + "\n", shows[i]);
        Assert.DoesNotContain("Menu_MainMenu", shows[0]);
        // shows[11] follows OpenMultiplayer, which also raises a coming-soon notification.
        Assert.Contains("Çok Oyunculu Çok Yakında", shows[11]);
        string stored = File.ReadAllText(prefs);
        foreach (string flag in new[] { "OPENED_QUESTS", "BACK_TO_MAIN_MENU", "OPENED_HOWTOPLAY", "OPENED_SETTINGS" })
            Assert.Contains($"\"{flag}\": 1", stored);
    }

    [Fact]
    public void EscapeClosesQuitConfirmationThenNotificationThenPageThenAsksToQuit()
    {
        // Without a login, Escape on the login panel does not ask to quit.
        string[] shows = Run.Shows(Run.Example(Run.Prefs(), "MainMenu", "key Escape", "show"));
        Assert.Contains("Menu_LoginPlayer", shows[0]);
        Assert.DoesNotContain("Menu_QuitConfirmation", shows[0]);

        shows = Run.Shows(Run.Example(Run.Prefs(Run.LoggedIn), "MainMenu", "wait 3.6", "key Escape", "show",
            "click OpenMultiplayer", "click BackToMainMenu", "click OpenFlatLaboratory", "click DuzLaboratuvariCokYakinda",
            "key Escape", "show", "key Escape", "show", "key Escape", "show",
            "key Escape", "show", "key Escape", "show"));
        // Escape on the main menu asks to quit. The clicks that follow queue two coming-soon
        // notifications before the next Escape.
        Assert.Contains("Menu_QuitConfirmation", shows[0]);
        Assert.DoesNotContain("Menu_QuitConfirmation", shows[1]);
        Assert.Contains("Çok Oyunculu Çok Yakında", shows[1]);
        // Escape dismisses the visible notification, and the next one in the queue takes its
        // place.
        Assert.Contains("Düz Laboratuvar Çok Yakında", shows[2]);
        Assert.DoesNotContain("Menu_Notification", shows[3]);
        Assert.Contains("Menu_FlatLaboratory", shows[3]);
        // With the notifications gone, Escape closes the page, and a further Escape asks to quit
        // again.
        Assert.DoesNotContain("Menu_FlatLaboratory", shows[4]);
        Assert.DoesNotContain("Menu_QuitConfirmation", shows[4]);
        Assert.Contains("Menu_QuitConfirmation", shows[5]);
    }

    [Fact]
    public void QuitConfirmationCancelsOrQuits()
    {
        string[] shows = Run.Shows(Run.Example(Run.Prefs(Run.LoggedIn), "MainMenu", "wait 3.6",
            "click OpenQuitConfirmation", "show", "click CancelQuit", "show", "click OpenQuitConfirmation",
            "click OnClick_DirectQuit", "show"));
        // The direct quit ends the process, so the third show never prints a block.
        Assert.Equal(2, shows.Length);
        Assert.Contains("Menu_QuitConfirmation", shows[0]);
        Assert.DoesNotContain("Menu_QuitConfirmation", shows[1]);
    }

    [Fact]
    public void LogoutAndQuitForgetsTheLoginAndQuitsLater()
    {
        string prefs = Run.Prefs("""{"strings":{"USER_USERNAME":"ali","USER_PASSWORD":"12345"}}""");
        // The 5.1 second wait covers the landing page and the switch to the main menu after login.
        string[] shows = Run.Shows(Run.Example(prefs, "MainMenu", "type loginUsernameInput ali",
            "type loginPasswordInput 12345", "click OnClick_Login", "wait 5.1", "click OpenQuitConfirmation",
            "click OnClick_LogoutAndQuit", "wait 1", "show", "wait 1", "show"));
        // Only the show one second after logout prints; the process has quit before the second
        // one.
        Assert.Single(shows);
        // The login fields come back empty.
        Assert.Contains("Menu_LoginPlayer\n    loginUsernameInput []\n    loginPasswordInput []", shows[0]);
        Assert.DoesNotContain("Menu_MainMenu", shows[0]);
        Assert.DoesNotContain("LOGGED_IN", File.ReadAllText(prefs));
    }

    [Fact]
    public void NotificationsQueueAndShowEachInTurn()
    {
        // Three coming-soon notifications are raised back to back and then shown one at a time,
        // about 2.5 seconds each.
        string[] shows = Run.Shows(Run.Example(Run.Prefs(Run.LoggedIn), "MainMenu", "wait 3.6", "click OpenOpenWorld",
            "click AcikDunyaLaboratuvariCokYakinda", "click BackToMainMenu", "click OpenExperiments",
            "click DeneyCokYakinda", "click BackToMainMenu", "click OpenFlatLaboratory", "click DuzLaboratuvariCokYakinda",
            "show", "wait 2.6", "show", "wait 2.5", "show", "wait 2.5", "show"));
        Assert.Contains("Açık Dünya Laboratuvarı Çok Yakında", shows[0]);
        Assert.Contains("Deney Çok Yakında", shows[1]);
        Assert.Contains("Düz Laboratuvar Çok Yakında", shows[2]);
        Assert.DoesNotContain("Menu_Notification", shows[3]);
    }

    [Fact]
    public void GoToSceneShowsLoadingProgressThenLoadsTheScene()
    {
        string[] shows = Run.Shows(Run.Example(Run.Prefs(Run.LoggedIn), "MainMenu", "wait 3.6", "click OpenOpenWorld",
            "click GoToScene Game", "wait 1", "show", "wait 1.2", "show", "wait 1", "show"));
        // One second into loading, the percentage reads between 40 and 59.
        Assert.Matches("Menu_LoadingScreen\n    loadingPercentText \"[4-5][0-9]\"", shows[0]);
        Assert.Contains("loadingPercentText \"100\"", shows[1]);
        Assert.Contains("scene Game", shows[2]);
        // Once the Game scene is loaded, no menu panel remains.
        Assert.DoesNotContain("Menu_", shows[2]);
    }
}
