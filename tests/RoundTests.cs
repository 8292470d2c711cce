// Choosing and resolving actions, poses and on-screen buttons.
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class RoundTests
{
    readonly Play play = new Play();

    [Fact]
    public void GuardAndAttackAreRefusedUntilAllowed()
    {
        play.StartMatch(KeyCode.Q, KeyCode.P);
        Monster left = Game.monster1, right = Game.monster2;
        left.canGuard = false;
        left.charges = 0;
        right.canAttack = false;
        // With guard barred and no charges, Q and R are both refused, as is the right's attack
        // button.
        play.Run(Step, KeyCode.Q, KeyCode.R);
        play.Click("Player2_3");
        Assert.False(left.isReady || right.isReady);
        // Heal is still allowed on the left, and Player2_0 guards on the right.
        play.Run(Step, KeyCode.W);
        play.Click("Player2_0");
        Assert.True(left.isReady && right.isReady);
        Assert.Equal(new[] { 1, 0 }, new[] { left.action, right.action });
    }

    [Fact]
    public void ABotNeverAttacksWithoutAChargeAndLoadsWhenItMayNotGuard()
    {
        play.StartMatch(KeyCode.Q);
        Monster bot = Game.monster2;
        for (int i = 0; i < 20; i++)
        {
            // Odd i gives 2 charges with attack and guard barred; even i gives 0 charges with both
            // allowed, so an attack is always forbidden one way or the other.
            bot.charges = i % 2 * 2;
            bot.canAttack = bot.canGuard = i % 2 == 0;
            bot.SendMessage("GetInput");
            // The bot has up to 2 s to decide.
            play.Until(() => bot.isReady, 2);
            Assert.NotEqual(3, bot.action);
            if (!bot.canGuard)
                Assert.Equal(2, bot.action);
        }
    }

    [Theory]
    [InlineData(1, 0, 2, 0, 1)]
    [InlineData(2, 2, 3, 2, 2)]
    public void HealRestoresChargesAtLeastOneUpToThreeAndLoadAddsUpToTwo(int health, int charges, int healed, int loading, int loaded)
    {
        play.StartMatch(KeyCode.Q, KeyCode.P);
        Monster left = Game.monster1, right = Game.monster2;
        // Traced: health 1 with 0 charges heals to 2, at least one point; health 2 with 2 charges
        // reaches only the cap of 3. Load takes 0 to 1 but leaves 2 at 2.
        left.health = health;
        left.charges = charges;
        right.charges = loading;
        play.Run(Step, KeyCode.W, KeyCode.I);
        play.Run(0.2f);
        Assert.Equal(new[] { healed, 0, loaded }, new[] { left.health, left.charges, right.charges });
    }

    [Theory]
    [InlineData(2, KeyCode.P, 2)]
    [InlineData(1, KeyCode.P, 3)]
    [InlineData(2, KeyCode.I, 1)]
    public void AnAttackDealsTheChargesSpentAndAGuardBlocksOne(int charges, KeyCode enemyAction, int enemyHealth)
    {
        play.StartMatch(KeyCode.Q, KeyCode.P);
        Monster left = Game.monster1, right = Game.monster2;
        left.charges = charges;
        // For example, 2 charges against a guard land 2-1=1, leaving 2 of 3; against a load all 2
        // land, leaving 1.
        play.Run(Step, KeyCode.R, enemyAction);
        play.Run(1.3f);
        Assert.Equal(0, left.charges);
        Assert.Equal(enemyHealth, right.health);
        // Only a hit that lands shows the Damage pose and punches the camera.
        Assert.Equal(enemyHealth < 3, Pose(right.gameObject).StartsWith("Damage/"));
        Assert.Equal(enemyHealth < 3, play.lines.Contains("camera: PunchPosition"));
        play.Run(1);
        // Within one more second, every shield, explosion and fireball copy is gone.
        Assert.DoesNotContain(Engine.objects, obj => new[] { "shield(Clone)", "explosion(Clone)", "fireball(Clone)" }.Contains(obj.name));
    }

    [Fact]
    public void PosesFollowTheChargesUntilDeathThenTheFall()
    {
        play.StartMatch(KeyCode.Q, KeyCode.P);
        Monster left = Game.monster1;
        foreach (int charges in new[] { 0, 1, 2 })
        {
            left.charges = charges;
            // AnimationEnded picks the idle pose from the charge count, from Idle0 to Idle2.
            left.SendMessage("AnimationEnded");
            Assert.StartsWith("Idle" + charges + "/", Pose(left.gameObject));
        }
        left.health = 0;
        // At 0 health it switches to Death and plays the monster's death sound.
        left.SendMessage("AnimationEnded");
        Assert.StartsWith("Death/", Pose(left.gameObject));
        Assert.Contains("Sound plays " + left.deathSound, play.lines);
        play.Run(2);
        // Two seconds later the death book rests on frame 4 and the fall sound has printed exactly
        // once.
        Assert.Equal("Death/4", Pose(left.gameObject));
        Assert.Single(play.lines, "Sound plays fall");
    }

    [Fact]
    public void AClickHoldsTheButtonDownAndSeatsPlayer1()
    {
        play.Run(7.5f);
        GUIButton button = Game.buttons.Find(b => b.btnName == "Player1");
        // Down and up are sent by hand so the held state can be read between them.
        button.SendMessage("OnMouseDown");
        Assert.True(Game.IsButtonDown("Player1"));
        play.Run(Step);
        button.SendMessage("OnMouseUp");
        Assert.False(Game.IsButtonDown("Player1"));
        // Releasing Player1 seats the left and starts the countdown.
        Assert.Equal("5 seconds remaining", Game.timeRemaining2.text);
    }
}
