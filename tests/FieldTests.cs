// Field events and the HUD.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Exercises the random field events and the HUD through Play. Each event test seats two humans and
/// forces one event with Strike. It then checks the event's effect on the monsters, its visuals
/// while it runs, and how they wind down after EventManager.removeEvent. The HUD tests read
/// InterfaceGUI's GameObject fields by reflection through Hud. An object counts as shown only when
/// it is live and active in the hierarchy.
/// </summary>
public class FieldTests
{
    readonly Play play = new Play();

    /// <summary>Leaves only that event in the list and rolls until it strikes.</summary>
    static GameObject Strike(int index)
    {
        EventManager events = EventManager.Instance;
        // Cutting the list to a single event means any roll that hits must pick that one.
        events.eventList = new List<GameObject> { events.eventList[index] };
        // The loop stops at the first hit; it gives up after eleven rolls and returns null.
        for (int roll = 0; roll < 11 && events.currentEvent == null; roll++)
            events.rollEvent();
        return events.currentEvent;
    }

    [Fact]
    public void TheEventChanceStartsAtNoneGrowsToCertainAndFallsBackAfterAHit()
    {
        play.StartMatch(KeyCode.Q, KeyCode.P);
        EventManager events = EventManager.Instance;
        Assert.Null(events.currentEvent);
        // Ten rolls, numbered 2 to 11; the chance is expected to grow to certain within them.
        for (int roll = 2; roll <= 11 && events.currentEvent == null; roll++)
            events.rollEvent();
        Assert.NotNull(events.currentEvent);
        events.removeEvent();
        // After removal the chance falls back to none, so the very next roll misses.
        Assert.Null(events.rollEvent());
    }

    [Fact]
    public void AcidRainSparesTheLastPointAndItsRainOutlivesTheEvent()
    {
        play.StartMatch(KeyCode.Q, KeyCode.P);
        // The rain is expected to leave the left on its last point and take the right from full 3
        // down to 2.
        Game.monster1.health = 1;
        GameObject prefab = EventManager.Instance.eventList[0];
        GameObject storm = Strike(0);
        Assert.Equal(new[] { 1, 2 }, new[] { Game.monster1.health, Game.monster2.health });
        // The rain is taken before removal because it is expected to outlive the storm object.
        GameObject rain = storm.GetComponent<EventRain>().rain;
        EventManager.Instance.removeEvent();
        play.Run(Step);
        Assert.False(storm.live);
        Assert.True(rain.live);
        // Once the storm is gone, the rain stops emitting but stays live until about 2 s later.
        Assert.Equal(0, rain.GetComponent<ParticleSystem>().emissionRate);
        play.Run(2);
        Assert.False(rain.live);
        // The prefab itself is unchanged, with its rain still parented under it and emitting at
        // 10, so the event works on a spawned copy.
        Assert.Same(prefab, prefab.GetComponent<EventRain>().rain.transform.parent.gameObject);
        Assert.Equal(10, prefab.GetComponentsInChildren<ParticleSystem>()[0].emissionRate);
    }

    [Fact]
    public void RadiationAddsAChargeUpToTwoAndRefreshesThePoses()
    {
        play.StartMatch(KeyCode.Q, KeyCode.P);
        // The right already holds the cap of 2, which the event must not exceed; the left ends at
        // 2 with its pose refreshed to Idle2.
        Game.monster2.charges = 2;
        GameObject cloud = Strike(1).GetComponent<EventToxic>().toxic;
        Assert.Equal(new[] { 2, 2 }, new[] { Game.monster1.charges, Game.monster2.charges });
        Assert.StartsWith("Idle2/", Pose(Game.monster1.gameObject));
        play.Run(1.5f);
        // At 1.5 s the cloud is partway through its fade in.
        Assert.InRange(Alpha(cloud), 0.5f, 0.9f);
        EventManager.Instance.removeEvent();
        play.Run(1.1f);
        // 1.1 s after removal the cloud is fully transparent but still live, and it is destroyed
        // within one more second.
        Assert.True(cloud.live);
        Assert.Equal(0, Alpha(cloud));
        play.Run(1);
        Assert.False(cloud.live);
    }

    [Fact]
    public void ABlackoutTakesAttackAndGuardUntilItsFinish()
    {
        play.StartMatch(KeyCode.Q, KeyCode.P);
        Monster left = Game.monster1, right = Game.monster2;
        Strike(2);
        play.Run(1.1f);
        // 1.1 s into the blackout, both sides have lost attack and guard, and the monsters and the
        // background are tinted black.
        Assert.Equal(new[] { false, false, false, false }, new[] { left.canAttack, left.canGuard, right.canAttack, right.canGuard });
        Assert.Equal(Color.black, left.renderer.material.color);
        Assert.Equal(Color.black, Game.background4.renderer.material.color);
        EventManager.Instance.removeEvent();
        play.Run(1.1f);
        // After removal, both flags come back on both sides and the tint returns to white.
        Assert.Equal(new[] { true, true, true, true }, new[] { left.canAttack, left.canGuard, right.canAttack, right.canGuard });
        Assert.Equal(Color.white, right.renderer.material.color);
    }

    [Fact]
    public void PipsShowHealthAndChargesWithTheRightSideMirrored()
    {
        play.StartMatch(KeyCode.Q, KeyCode.P);
        // Values 0 to 3 cover every pip count, and charges are capped at 2 to match the two charge
        // pips.
        for (int value = 0; value <= 3; value++)
        {
            Game.monster1.health = Game.monster2.health = value;
            Game.monster1.charges = Game.monster2.charges = System.Math.Min(value, 2);
            play.Run(Step);
            for (int pip = 1; pip <= 3; pip++)
            {
                // Pip n is full when the value is at least n; at value 2, pips 1 and 2 are full
                // and pip 3 is empty.
                Assert.Equal(value >= pip, Shown(Hud("monster1FullHealth" + pip)) && !Shown(Hud("monster1EmptyHealth" + pip)));
                // The right side is mirrored, so its pip 4-n matches the left's pip n; at value 1
                // only right pip 3 is full.
                Assert.Equal(value >= pip, Shown(Hud("monster2FullHealth" + (4 - pip))) && !Shown(Hud("monster2EmptyHealth" + (4 - pip))));
            }
            for (int pip = 1; pip <= 2; pip++)
            {
                Assert.Equal(value >= pip, Shown(Hud("monster1FullCharge" + pip)) && !Shown(Hud("monster1EmptyCharge" + pip)));
                // Charge pips mirror with 3-n, so one charge fills right pip 2.
                Assert.Equal(value >= pip, Shown(Hud("monster2FullCharge" + (3 - pip))) && !Shown(Hud("monster2EmptyCharge" + (3 - pip))));
            }
        }
    }

    static GameObject Hud(string field)
    {
        // A misspelt name makes GetField return null, and GetValue then throws.
        return (GameObject)typeof(InterfaceGUI).GetField(field).GetValue(InterfaceGUI.Instance);
    }

    [Fact]
    public void TheReadyArrowAndThePromptShowOnlyWhileAHumanChooses()
    {
        // Only the left seat joins, so the right is a bot and only the left arrow shows.
        play.StartMatch(KeyCode.Q);
        play.Run(Step);
        Assert.Equal(new[] { true, false, true }, new[] { "readyLeft", "readyRight", "chooseAction" }.Select(name => Shown(Hud(name))));
        // A left action key; one frame later the left's ready arrow is gone.
        play.Run(Step, KeyCode.E);
        play.Run(Step);
        Assert.False(Shown(Hud("readyLeft")));
        // The prompt stays until choosing ends, then hides on the next frame.
        play.Until(() => !Game.chooseAction);
        play.Run(Step);
        Assert.False(Shown(Hud("chooseAction")));
    }

    [Fact]
    public void ActionPanelsShowWhetherEachMonsterMayAttackAndGuard()
    {
        play.StartMatch(KeyCode.Q, KeyCode.P);
        Game.monster1.canAttack = false;
        Game.monster2.canGuard = false;
        // The two messages refresh the panels at once, without waiting for a frame.
        InterfaceGUI.Instance.SendMessage("ShowInterface1");
        InterfaceGUI.Instance.SendMessage("ShowInterface2");
        Assert.Equal(new[] { false, true, true, false }, new[] { "monster1AttackReady", "monster1AttackNotReady",
            "monster2AttackReady", "monster2AttackNotReady" }.Select(name => Shown(Hud(name))));
        Assert.Equal(new[] { true, false, false, true }, new[] { "monster1Guard", "monster1GuardNot",
            "monster2Guard", "monster2GuardNot" }.Select(name => Shown(Hud(name))));
        // With no charges, the right's attack panel shows not ready even though canAttack is still
        // true.
        Game.monster2.charges = 0;
        InterfaceGUI.Instance.SendMessage("ShowInterface2");
        Assert.True(Shown(Hud("monster2AttackNotReady")) && !Shown(Hud("monster2AttackReady")));
    }
}
