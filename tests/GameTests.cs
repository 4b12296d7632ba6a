/*
 * Drives the example through its Game scene and the dropdown sample as a player would, then checks
 * the state it prints. The tests cover saving and returning to the menu, pausing with Escape,
 * walking, jumping, crouching, running and pitch limits. Each test starts a fresh example with its
 * own prefs file through Run. Most split the output with Run.Shows, so shows[i] is the state
 * printed by the i-th show command, and Player pulls the player's numbers out of one such block.
 */
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class GameTests
{
    // Durum satırından oyuncu konumu, boy, kamera konumu ve bakış yönü
    static float[] Player(string show)
    {
        // Cuts the block at the player section so numbers printed earlier in the state line are
        // not read; if the section is missing, IndexOf gives -1 and the range throws.
        string state = show[show.IndexOf("| player ")..];
        // Only numbers with a decimal point match, so plain integers are skipped; the tests read
        // index 3 as height and 7 to 9 as the look vector, in printed order.
        return Regex.Matches(state, @"-?\d+\.\d+").Select(m => float.Parse(m.Value, CultureInfo.InvariantCulture)).ToArray();
    }

    [Fact]
    public void SaveGameWritesPlayerPrefsAndSaveAndExitReturnsToMainMenu()
    {
        string prefs = Run.Prefs(Run.LoggedIn);
        using Process game = Run.Start(prefs, "MainMenu");
        // The 3.6 second wait lets the stored login pass the landing page before the main menu
        // buttons are clicked.
        Assert.Contains("scene Game", Run.Send(game, "wait 3.6", "click OpenOpenWorld", "click GoToScene Game", "wait 3"));
        // With the prefs file deleted mid-game, the next assertion can only pass if SaveGame
        // writes the file again.
        File.Delete(prefs);
        Assert.Contains("Oyun kaydedildi.", Run.Send(game, "key Escape", "click SaveGame"));
        Assert.Contains("\"LOGGED_IN\": 1", File.ReadAllText(prefs));
        string back = Run.Send(game, "click SaveAndExit", "wait 0.1");
        Assert.Contains("scene MainMenu | timeScale 1", back);
        Assert.Contains("Menu_LandingPage", back);
        // Send leaves the process running, so it is ended here.
        game.Kill();
    }

    [Fact]
    public void EscapePausesAndResumesAndClosesSubPanelsFirst()
    {
        string[] shows = Run.Shows(Run.Example(Run.Prefs(), "Game", "key Escape", "mouse 45 20", "show", "hold W", "wait 0.5",
            "release W", "click OpenSettings", "show", "key Escape", "show", "click OpenHowToPlay", "click CloseSubPanels",
            "show", "key Escape", "show", "key Escape", "click ResumeGame", "show"));
        // The mouse move sent while paused must leave the look direction at its start value.
        Assert.Contains("  pauseMenu\n", shows[0]);
        Assert.DoesNotContain("crosshair", shows[0]);
        Assert.Contains("timeScale 0 | cursor None visible True", shows[0]);
        Assert.Contains("look (0.00, 0.00, 1.00)", shows[0]);
        Assert.Contains("  settingsPanel\n", shows[1]);
        // Holding W for half a second while paused must not move the player.
        Assert.Contains("player (0.00, 1.00, 0.00)", shows[1]);
        Assert.DoesNotContain("settingsPanel", shows[2]);
        Assert.Contains("  pauseMenu\n", shows[2]);
        Assert.DoesNotContain("howToPlayPanel", shows[3]);
        Assert.Contains("  pauseMenu\n", shows[3]);
        // shows[4] follows the Escape that resumes, and shows[5] follows the ResumeGame button.
        foreach (string resumed in shows[4..])
        {
            Assert.DoesNotContain("pauseMenu", resumed);
            Assert.Contains("crosshair", resumed);
            Assert.Contains("timeScale 1 | cursor Locked visible False", resumed);
        }
    }

    [Fact]
    public void PlayerWalksLooksJumpsFallsAndCrouches()
    {
        string[] shows = Run.Shows(Run.Example(Run.Prefs(), "Game", "hold W", "wait 1", "release W", "show",
            "wait 0.5", "mouse 45 0", "key Space", "wait 0.2", "show", "wait 1", "key C", "wait 1", "hold W", "wait 1",
            "show"));
        float[] walked = Player(shows[0]), jumped = Player(shows[1]), crouched = Player(shows[2]);
        // One second of walking forward must cover between 4 and 5 units along z.
        Assert.InRange(walked[2], 4f, 5f);
        Assert.NotEqual(1.6f, walked[5], 2);
        // A horizontal mouse move of 45 turns the view to face +x.
        Assert.Equal(new[] { 1f, 0f, 0f }, jumped[7..10]);
        Assert.True(jumped[1] > 1.5f);
        Assert.Equal(1f, crouched[1], 2);
        Assert.Equal(1f, crouched[3], 2);
        // One second of walking crouched while facing +x covers only 2 to 2.6 units.
        Assert.InRange(crouched[0], 2f, 2.6f);
    }

    [Fact]
    public void PlayerCannotJumpCrouchedOrInTheAir()
    {
        string[] shows = Run.Shows(Run.Example(Run.Prefs(), "Game", "key C", "wait 1", "key Space", "wait 0.2",
            "show", "key C", "wait 1", "key Space", "wait 0.3", "key Space", "wait 0.3", "show"));
        Assert.Equal(1f, Player(shows[0])[1], 2);
        // The upper bound shows that the Space pressed in mid-air added no second jump.
        Assert.InRange(Player(shows[1])[1], 1.5f, 2.21f);
    }

    [Fact]
    public void RunningCoversMoreGroundThanWalking()
    {
        string[] shows = Run.Shows(Run.Example(Run.Prefs(), "Game", "hold W", "wait 1", "show", "hold LeftShift",
            "wait 1", "show"));
        float walked = Player(shows[0])[2];
        // The running second must beat the walking one by more than 2 units: with 4.5 walked, the
        // second reading must be above 11.
        Assert.True(Player(shows[1])[2] - walked > walked + 2f);
    }

    [Fact]
    public void PitchStaysWithinEightyDegrees()
    {
        string[] shows = Run.Shows(Run.Example(Run.Prefs(), "Game", "mouse 0 100", "show", "mouse 0 -200", "show"));
        // Both mouse moves overshoot the limit, so pitch stops at ±80 degrees: sin 80° ≈ 0.98
        // vertical and cos 80° ≈ 0.17 forward.
        Assert.Contains("look (0.00, 0.98, 0.17)", shows[0]);
        Assert.Contains("look (0.00, -0.98, 0.17)", shows[1]);
    }

    [Fact]
    public void DropdownSampleShowsTheSelectionOrAnError()
    {
        string[] shows = Run.Shows(Run.Example(Run.Prefs(), "DropdownSample", "click OnButtonClick", "show",
            "select dropdownWithoutPlaceholder 1", "select dropdownWithPlaceholder 2", "click OnButtonClick", "show"));
        Assert.Contains("text \"Error: Please make a selection\"", shows[0]);
        Assert.Contains("text \"Selected values:\\n1 - 2\"", shows[1]);
    }
}
