using System.IO;
using Xunit;

public class MainMenuTests
{
    [Fact]
    public void RegisterRefusesBadInputThenStoresHashedAccountAndOpensLogin()
    {
        string prefs = Run.Prefs();
        string[] shows = Run.Shows(Run.Example(prefs, "MainMenu", "click OnClick_OpenRegister",
            "type registerUsernameInput al", "type registerEmailInput ali@lab.com", "type registerPasswordInput 12345",
            "click OnClick_Register", "show"));
        Assert.Contains("Bilgileri düzgün doldurun", shows[0]);
        Assert.DoesNotContain("USER_USERNAME", File.ReadAllText(prefs));

        shows = Run.Shows(Run.Example(prefs, "MainMenu", "click OnClick_OpenRegister",
            "type registerUsernameInput ali", "type registerEmailInput ali@lab.com", "type registerPasswordInput 12345",
            "click OnClick_Register", "show", "wait 2.1", "show"));
        Assert.Contains("Kayıt başarılı!", shows[0]);
        Assert.Contains("Menu_RegisterPlayer", shows[0]);
        Assert.Contains("Menu_LoginPlayer", shows[1]);
        Assert.DoesNotContain("Menu_RegisterPlayer", shows[1]);
        string stored = File.ReadAllText(prefs);
        Assert.Contains("\"USER_USERNAME\": \"ali\"", stored);
        Assert.Contains("\"USER_PASSWORD\": \"pbkdf2$", stored);
        Assert.Contains("\"USER_EMAIL\": \"ali@lab.com\"", stored);
        Assert.Contains("\"HAS_REGISTERED\": 1", stored);
    }

    [Fact]
    public void LoginChecksAccountThenShowsLandingPageAndMainMenu()
    {
        string prefs = Run.Prefs();
        string[] shows = Run.Shows(Run.Example(prefs, "MainMenu", "click OnClick_Login", "show", "wait 2.6",
            "click OnClick_OpenRegister", "type registerUsernameInput ali", "type registerEmailInput ali@lab.com",
            "type registerPasswordInput 12345", "click OnClick_Register", "wait 2.6",
            "type loginUsernameInput ali", "type loginPasswordInput 54321", "click OnClick_Login", "show", "wait 2.6",
            "type loginPasswordInput 12345", "click OnClick_Login", "show", "wait 1.6", "show", "wait 3.5", "show"));
        Assert.Contains("Kayıtlı hesap bulunamadı", shows[0]);
        Assert.Contains("Kullanıcı adı veya şifre yanlış", shows[1]);
        Assert.Contains("Giriş başarılı", shows[2]);
        Assert.Contains("Menu_LandingPage\n    Name \"ali\"", shows[3]);
        Assert.Contains("Menu_MainMenu\n    Name \"ali\"", shows[4]);
        Assert.DoesNotContain("Menu_LandingPage", shows[4]);
        Assert.Contains("\"LOGGED_IN\": 1", File.ReadAllText(prefs));
    }

    [Fact]
    public void TipsShowOnTheMainMenuEveryInterval()
    {
        string[] shows = Run.Shows(Run.Example(Run.Prefs("{\"ints\":{\"LOGGED_IN\":1}}"), "MainMenu",
            "wait 44", "show", "wait 1.5", "show", "wait 45", "show"));
        Assert.DoesNotContain("İpucu", shows[0]);
        Assert.Contains("İpucu: Deneyler menüsünden", shows[1]);
        Assert.Contains("İpucu: Görev menüsünden", shows[2]);
    }
}
