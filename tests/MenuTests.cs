/*
 * Checks the main menu: the saved high score it shows, a highlight that Down and Up move over five
 * places with wrap-around, what Submit opens at each place, and the credits screen. The base class
 * starts each test at the menu.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    static float HighlightY => Find("Highlight").transform.position.y;

    [Fact]
    public void ShowsTheSavedHighScoreOrZero()
    {
        Play("");
        Assert.Contains("text High Score: High Score: 0", Events);
        PlayerPrefs.SetInt("HighScore", 7);
        PlayerPrefs.Save();
        // The menu reads the score as it starts, so it is restarted after saving 7 before the new
        // value can show.
        Game.Start();
        Play("");
        Assert.Contains("text High Score: High Score: 7", Events);
    }

    [Fact]
    public void DownAndUpMoveTheHighlightAndWrap()
    {
        // The highlight starts on the top item at y = 2. Up from there wraps to the bottom at -2,
        // and Down from the bottom wraps back to the top.
        Press("Up");
        Assert.Equal(-2, HighlightY);
        Press("Down");
        Assert.Equal(2, HighlightY);
        Press("Down");
        Assert.Equal(1, HighlightY);
        Press("Up");
        Assert.Equal(2, HighlightY);
    }

    [Fact]
    public void SubmitOpensTheTutorialOrTheGameOrQuits()
    {
        // Top item (y = 2) opens the tutorial, scene 2; the next one down opens the game, scene 1;
        // the bottom item quits.
        Press("Submit");
        Assert.Contains("scene 2", Events);
        Game.Start();
        Press("Down");
        Press("Submit");
        Assert.Contains("scene 1", Events);
        Game.Start();
        Press("Up");
        Press("Submit");
        Assert.Equal("quit", Events[^1]);
    }

    [Fact]
    public void CreditsOpenOnSubmitAndCloseOnSubmitOrCancel()
    {
        // Two Downs put the highlight on the credits at y = 0.
        Press("Down");
        Press("Down");
        Press("Submit");
        Assert.Equal("on Credits Screen", Events[^1]);
        Press("Down");
        Press("Up");
        Assert.Equal(0, HighlightY);
        Press("Submit");
        Assert.Equal("off Credits Screen", Events[^1]);
        Press("Submit");
        Press("Cancel");
        Assert.Equal("off Credits Screen", Events[^1]);
        Assert.Equal(0, HighlightY);
    }
}
