using System.Diagnostics;
using System.IO;
using Xunit;

public class GameTests
{
    [Fact]
    public void SaveGameWritesPlayerPrefsAndSaveAndExitReturnsToMainMenu()
    {
        string prefs = Run.Prefs("{\"ints\":{\"LOGGED_IN\":1}}");
        using Process game = Run.Start(prefs, "MainMenu");
        Assert.Contains("scene Game", Run.Send(game, "wait 3.6", "click OpenOpenWorld", "click GoToScene Game", "wait 3"));
        File.Delete(prefs);
        Assert.Contains("Oyun kaydedildi.", Run.Send(game, "key Escape", "click SaveGame"));
        Assert.Contains("\"LOGGED_IN\": 1", File.ReadAllText(prefs));
        string back = Run.Send(game, "click SaveAndExit", "wait 0.1");
        Assert.Contains("scene MainMenu | timeScale 1", back);
        Assert.Contains("Menu_LandingPage", back);
        game.Kill();
    }
}
