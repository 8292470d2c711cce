// Title, joining, match start, match end and the warning banner.
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Follows the match flow from the splash to the menu and back by running frames and reading
/// positions, poses, alphas, texts and printed lines. Seats join with Q for the left and P for the
/// right. When both join the match starts at once; when only one joins, a countdown runs and a bot
/// takes the other seat. The end tests check which banner shows, that both monsters are cleared,
/// and that the menu music plays again.
/// </summary>
public class GameTests
{
    readonly Play play = new Play();

    [Fact]
    public void TheSplashLeadsToTheMenu()
    {
        play.Run(0.5f);
        // Half a second in, the backdrop is still sliding up toward 0.
        Assert.InRange(Game.background4.transform.position.y, -2, -0.1f);
        play.Run(7);
        Assert.Equal(0, Game.background4.transform.position.y, 3);
        Assert.Equal("Behold/4", Pose(Game.behold));
        string[] order = { "Sound plays behold", "logo shown", "Sound plays monsterjam", "GameManager plays menuMusic" };
        // The Where keeps only these four lines, in the order they were printed.
        Assert.Equal(order, play.lines.Where(order.Contains));
        // The press-any-key fade must come after the menu music starts.
        Assert.Contains("pressAnyKey1: FadeTo", play.lines.Skip(play.lines.IndexOf("GameManager plays menuMusic")));
    }

    [Fact]
    public void BothSeatsJoinedStartAMatchAtOnce()
    {
        play.Run(7.5f);
        play.Run(Step, KeyCode.Q, KeyCode.P);
        play.Run(1.1f);
        // With both seats joined the bomb moves within 1.1 s, which the one-seat test shows does
        // not happen within 4.5 s.
        Assert.Contains("bomb: MoveBy", play.lines);
        play.Until(() => Game.chooseAction);
        Assert.False(Game.monster1.bot);
        Assert.False(Game.monster2.bot);
    }

    [Fact]
    public void OneSeatStartsTheCountdownAndABotTakesTheOther()
    {
        play.Run(7.5f);
        play.Run(Step, KeyCode.Q);
        // Pressing a single seat starts a countdown at 5 s.
        Assert.Equal("5 seconds remaining", Game.timeRemaining2.text);
        play.Run(4.5f);
        Assert.DoesNotContain("bomb: MoveBy", play.lines);
        play.Until(() => Game.chooseAction);
        Assert.False(Game.monster1.bot);
        Assert.True(Game.monster2.bot);
    }

    [Fact]
    public void TheMatchStartsWithTwoDifferentMonstersFacingEachOther()
    {
        // Only P joins, so the left seat goes to the bot.
        play.StartMatch(KeyCode.P);
        play.Run(1);
        Monster left = Game.monster1, right = Game.monster2;
        Assert.NotEqual(left.monsterName, right.monsterName);
        Assert.True(left.transform.position.x < right.transform.position.x);
        // A positive x scale on the left and a negative one on the right make the monsters face
        // each other.
        Assert.True(left.transform.localScale.x > 0 && right.transform.localScale.x < 0);
        Assert.Equal(left.monsterName + " Vs. " + right.monsterName, Game.warning.text);
        Assert.Contains("GameManager plays gameMusic", play.lines);
        Assert.Equal(0, Game.topHUD.transform.position.y, 3);
        Assert.True(left.bot);
        Assert.Equal(-6, InterfaceGUI.Instance.groupMonster1.transform.position.x, 3);
        Assert.Equal(0, InterfaceGUI.Instance.groupMonster2.transform.position.x, 3);
    }

    [Fact]
    public void AFallenMonsterGivesTheOtherSidesBannerThenTheMenu()
    {
        play.StartMatch(KeyCode.Q, KeyCode.P);
        Monster left = Game.monster1, right = Game.monster2;
        left.health = 1;
        // E has the left load while U has the right attack, so the left, on 1 health, falls.
        play.Run(Step, KeyCode.E, KeyCode.U);
        play.Run(2.6f);
        Assert.Equal(0, left.health);
        // Only the right side's banner is fully opaque.
        Assert.Equal(new[] { 0f, 1f, 0f }, new[] { Game.p1win, Game.p2win, Game.draw }.Select(Alpha));
        play.Run(3);
        // Three seconds later both monsters are destroyed and the manager's reference is cleared.
        Assert.False(left.gameObject.live || right.gameObject.live);
        Assert.Null(Game.monster1);
        play.Run(3);
        // Menu music prints twice: once after the splash and once after the return to the menu.
        Assert.Equal(2, play.lines.Count(line => line == "GameManager plays menuMusic"));
        Assert.Equal(0, Alpha(Game.p2win), 3);
    }

    [Fact]
    public void EscapeEndsTheMatchAsADraw()
    {
        play.StartMatch(KeyCode.Q);
        // Escape ends the match at once and shows only the draw banner.
        play.Run(Step, KeyCode.Escape);
        Assert.Equal(new[] { 0f, 0f, 1f }, new[] { Game.p1win, Game.p2win, Game.draw }.Select(Alpha));
    }

    [Fact]
    public void AWarningFadesInAndFadesOutAfterThreeSeconds()
    {
        play.Run(Step);
        // Setting the text starts the warning's fade in.
        Game.warning.text = "Look out";
        play.Run(0.5f);
        Assert.InRange(Alpha(Game.warning.gameObject), 0.3f, 0.7f);
        play.Run(2.5f);
        // Fully shown at 3 s, then faded out within 1.1 s more.
        Assert.Equal(1, Alpha(Game.warning.gameObject));
        play.Run(1.1f);
        Assert.Equal(0, Alpha(Game.warning.gameObject));
    }
}
