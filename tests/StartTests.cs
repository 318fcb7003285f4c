/*
 * Checks that startup shows the main menu, and that playing level 0 opens that level paused with
 * its objective shown.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FreshStartOpensMainMenuAndPlayLevelOpensTheLevel()
    {
        Load(1f);
        var game = Find<GameManager>();
        Assert.True(Active(game.mainMenu));
        Assert.False(Active(game.gpManager));

        Play(0, 10.5f);
        game = Find<GameManager>();
        Assert.False(Active(game.mainMenu));
        Assert.True(Active(game.robot));
        Assert.True(Active(game.levelHandler));
        // A time scale of zero means the opened level starts frozen.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(GamePlayScene.Objective(0), Find<ObjectiveDialogueHandler>().objectiveTextField.text);
        // The PlayLevel flag must read false once the level is open.
        Assert.False(GameConstants.PlayLevel);
    }
}
