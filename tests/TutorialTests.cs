/*
 * Plays the tutorial from the menu and walks its stages in order: messages, a first enemy, a
 * lesson in shifting with movement locked, a mixed fight and a last message that loads the game
 * scene. A second test checks that health cannot fall below 1 there.
 */
using System;
using UnityEngine;
using Xunit;
using ShiftType = PlayerBehaviour.ShiftType;

public class TutorialTests : GameTest
{
    // Walks up to the enemy and attacks it until it is gone.
    static void Kill(GameObject enemy)
    {
        // At most 200 tries. Within 1.2 on both axes it attacks; otherwise it steers for five
        // frames with each axis clamped to -1..1, so d = (3, -0.4) gives Horizontal=1
        // Vertical=-0.4.
        for (int i = 0; i < 200 && enemy != null; i++)
        {
            Vector3 d = enemy.transform.position - Player.transform.position;
            if (Math.Abs(d.x) < 1.2f && Math.Abs(d.y) < 1.2f) Press("ActionFour");
            else Play($"Horizontal={Mathf.Clamp(d.x, -1, 1)} Vertical={Mathf.Clamp(d.y, -1, 1)} *5");
        }
        Assert.True(enemy == null);
    }

    static void ReadMessages()
    {
        for (int i = 0; i < 3; i++)
        {
            // A Submit pressed straight away is ignored, as the test checks after its first
            // Submit, so each of the three messages waits 30 frames first.
            Play("*30");
            Press("Submit");
        }
        Play("");
    }

    [Fact]
    public void TheSevenStagesRunInOrderIntoTheGame()
    {
        // Submit on the top menu item opens the tutorial at stage 1 with the player hidden.
        Press("Submit");
        Assert.Equal(1, Controller.TutorialStage);
        Assert.Contains("off Player", Events);
        Press("Submit");
        Assert.DoesNotContain("off Tutorial Stage One Message One", Events);
        ReadMessages();
        Assert.Contains("off Tutorial Stage One Message Three", Events);

        Assert.Equal(2, Controller.TutorialStage);
        Assert.Contains("on Tutorial Enemy", Events);
        Kill(Controller.TutorialEnemyOne);
        Play("");

        Assert.Equal(3, Controller.TutorialStage);
        ReadMessages();
        Assert.Contains("off Tutorial Stage Two Message Three", Events);

        Assert.Equal(4, Controller.TutorialStage);
        Play("Horizontal=1 *10");
        // In stage 4 movement is locked: holding right leaves the player at the origin, and
        // stamina stays full.
        Assert.Equal(Vector3.zero, Player.transform.position);
        Assert.Equal(100, Player.Stamina);
        Press("ActionOne");
        Press("ActionOne");
        Assert.Equal(2, Controller.TalismanSelection);
        Press("ActionTwo");
        Assert.Equal(ShiftType.Defend, Player.PlayerShapeShiftType);

        Assert.Equal(5, Controller.TutorialStage);
        Assert.Contains("on Mix Of Enemies", Events);
        Press("ActionFour");
        Shift(1);
        Assert.Equal(ShiftType.Defend, Player.PlayerShapeShiftType);   // not while attacking
        Press("ActionOne");
        Press("ActionOne");   // back to the Defend talisman
        foreach (string enemy in new[] { "Attack Enemy", "Defend Enemy", "Speed Enemy" })
        {
            while (Player.Stamina < 40 || Player.PlayerActionState == PlayerBehaviour.ActionState.Attacking) Play("*10");
            // Defend, already chosen, beats the Attack enemy; one press selects 3, Speed, for the
            // Defend enemy, and the next wraps to 1, Attack, for the Speed enemy.
            if (enemy != "Attack Enemy") Shift(1);
            Kill(Find(enemy));
        }
        Play("");

        Assert.Equal(6, Controller.TutorialStage);
        Assert.Contains("on Tutorial Stage Three", Events);
        // The last message also needs 30 frames before Submit counts; Submit then loads the game
        // scene.
        Play("*30");
        Press("Submit");
        Assert.Contains("scene 1", Events);
    }

    [Fact]
    public void ThePlayerCannotDieInTheTutorial()
    {
        Press("Submit");
        ReadMessages();
        // Damage of 200 would kill in the game; here health stops at 1 and no death sound plays.
        Player.TakeDamage(200);
        Play("");
        Assert.Equal(1, Player.Health);
        Assert.DoesNotContain("sound PlayerDeath", Events);
    }
}
