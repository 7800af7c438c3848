/*
 * Enters the game scene from the menu and checks its rules by counting frames and reading the
 * event log. The rules covered are waves and their grey markers, speed in each form, stamina
 * costs, which form hurts which enemy, how the three enemy kinds act, damage, pickups, death and
 * the high score, the game-over menu and how long particle effects last. Each test begins with
 * StartGame, so the scene has already run one frame. The tests read log entries that start with "+
 * " or "- " as an object appearing or going.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using ShiftType = PlayerBehaviour.ShiftType;

public class GameSceneTests : GameTest
{
    /// <summary>
    /// Matches by prefix, so "+ Grey Square" also counts entries that carry a position after the
    /// name, as "+ Pickup Sparkle (2, 0)" does.
    /// </summary>
    int Count(string prefix) => Events.Count(e => e.StartsWith(prefix));

    /// <summary>
    /// Read again on each use from the active objects, so an enemy destroyed in an earlier frame
    /// has left it.
    /// </summary>
    static GameObject[] Enemies => Engine.Objects.Where(o => o.CompareTag("Enemy")).ToArray();

    /// <summary>
    /// Sets health straight to zero instead of dealing damage, then plays one frame so the game can
    /// react to it.
    /// </summary>
    void Die()
    {
        Player.Health = 0;
        Play("");
    }

    [Fact]
    public void WavesMarkTheirPlacesWithGreySquaresThenBringTheirEnemies()
    {
        StartGame();
        // Counting StartGame's frame, 150 frames pass with no marker and the 151st brings the
        // first one; the enemy comes 125 frames after that, on frame 276, with the Spawn sound as
        // the last event.
        Play("*149");
        Assert.Equal(0, Count("+ Grey Square"));
        Play("");
        Assert.Equal(1, Count("+ Grey Square"));
        Play("*124");
        Assert.Empty(Enemies);
        Play("");
        Assert.Single(Enemies);
        Assert.Equal("sound Spawn", Events[^1]);
        Play("");
        // One frame after the enemy appears, its grey square goes and a Spawn Puff takes its
        // place.
        Assert.Equal(1, Count("- Grey Square"));
        Assert.Equal(1, Count("+ Spawn Puff"));

        Enemies[0].GetComponent<EnemyBehavior>().DoDamage(100);
        Play("*276");
        // After the first wave is cleared, 276 more frames bring a second wave of two enemies, and
        // EnemyCount matches what is on screen.
        Assert.Equal(2, Enemies.Length);
        Assert.Equal(2, Controller.EnemyCount);
        foreach (GameObject enemy in Enemies) enemy.GetComponent<EnemyBehavior>().DoDamage(100);
        // With the cap lowered to 1, the next wave brings a single enemy, so MaxEnemyCount bounds
        // a wave's size.
        Controller.MaxEnemyCount = 1;
        Play("*276");
        Assert.Single(Enemies);

        // A wave's cells are 0.75 apart, so no two of its grey squares share a place.
        Enemies[0].GetComponent<EnemyBehavior>().DoDamage(100);
        Controller.MaxEnemyCount = 10;
        // Wave 10 under a cap of 10 asks for ten markers at once.
        Controller.EnemyWave = 10;
        Play("*151");
        Vector3[] greys = Engine.Objects.Where(o => o.name == "Grey Square").Select(o => o.transform.position).ToArray();
        Assert.Equal(10, greys.Distinct().Count());
        // Each x, shifted by 7.5 and divided by 0.75, is whole to three places, so markers lie on
        // x = -7.5 + 0.75k: cell 10 is x = 0 and cell 20 is x = 7.5.
        Assert.All(greys, p => Assert.Equal(System.Math.Round((p.x + 7.5f) / 0.75f), (p.x + 7.5f) / 0.75f, 3));
    }

    [Fact]
    public void MovingIsTwiceAsFastInSpeedFormAndHalfAsFastInDefendForm()
    {
        StartGame();
        // Holds right for ten frames and returns how far x moved, so every form is measured with
        // the same input.
        float Move()
        {
            float before = Player.transform.position.x;
            Play("Horizontal=1 *10");
            return Player.transform.position.x - before;
        }
        float attackForm = Move();
        Assert.True(attackForm > 0.5f);

        // While attacking the player can't steer: it goes on the way it went.
        Play("ActionFour Horizontal=-1");
        float x = Player.transform.position.x;
        Play("Horizontal=1 *10");
        Assert.True(Player.transform.position.x < x);
        // 45 idle frames let the attack end, after which the same input covers the same distance
        // as before.
        Play("*45");
        Assert.Equal(attackForm, Move(), 3);

        // The talisman starts at 1, Attack; one press selects 2, Defend, which halves the
        // distance, and the next selects 3, Speed, which doubles the Attack distance.
        Shift(1);
        Assert.Equal(attackForm / 2, Move(), 3);
        Shift(1);
        Assert.Equal(attackForm * 2, Move(), 3);
    }

    [Fact]
    public void AttackingCostsTenStaminaAndKillsAnEnemyTheFormBeats()
    {
        StartGame();
        // A Speed enemy, the kind the starting Attack form beats, placed 1.5 to the side.
        GameObject enemy = Spawn(Controller.SpeedEnemy, 1.5f, 0);
        Play("ActionFour");
        Assert.Equal(90, Player.Stamina);
        Assert.Contains("anim Player AFormAttack", Events);
        Assert.Contains("sound SpinAttack", Events);
        Play("*4");
        Assert.True(enemy == null);
        Assert.Contains("sound EnemyDeath", Events);
        // Spawn raised EnemyCount to 1 and the kill takes it back to 0.
        Assert.Equal(0, Controller.EnemyCount);

        // A second hit in the frame of the kill kills no more.
        var second = Spawn(Controller.SpeedEnemy, -6, -6).GetComponent<EnemyBehavior>();
        // Lets the new enemy run a frame before it is hit, as the other damage tests do.
        Play("");
        second.DoDamage(30, ShiftType.Attack);
        second.DoDamage(10, ShiftType.Attack);
        // Spawn took the count from 0 to 1 and the first hit brought it back to 0; the second hit
        // neither lowers it to -1 nor plays a third death sound.
        Assert.Equal(0, Controller.EnemyCount);
        Assert.Equal(2, Count("sound EnemyDeath"));
    }

    [Fact]
    public void EachFormHurtsOnlyTheEnemyTypeItBeats()
    {
        StartGame();
        // Each form paired with the enemy kind it beats: Attack beats Speed, Defend beats Attack
        // and Speed beats Defend.
        var beats = new[] { (ShiftType.Attack, Controller.SpeedEnemy), (ShiftType.Defend, Controller.AttackEnemy), (ShiftType.Speed, Controller.DefendEnemy) };
        foreach ((ShiftType form, GameObject beaten) in beats)
            foreach ((ShiftType _, GameObject prefab) in beats)
            {
                GameObject enemy = Spawn(prefab, -6, -6);
                Play("");
                var behaviour = enemy.GetComponent<EnemyBehavior>();
                int health = behaviour.Health;
                // Every form meets every kind, nine cases in all; DoDamage returns true and takes
                // 1 health only from the beaten kind, and leaves the others untouched.
                Assert.Equal(prefab == beaten, behaviour.DoDamage(1, form));
                Assert.Equal(prefab == beaten ? health - 1 : health, behaviour.Health);
                // Removed so that the next case starts without this enemy.
                Object.Destroy(enemy);
            }
    }

    [Fact]
    public void ActionOneCyclesTheTalismanAndActionTwoShiftsIntoItForThirtyStamina()
    {
        StartGame();
        // Selection cycles 1 to 3 and wraps, with 1 Attack, 2 Defend and 3 Speed, and only the
        // selected image is lit.
        Assert.Equal(1, Controller.TalismanSelection);
        Press("ActionOne");
        Assert.Equal(2, Controller.TalismanSelection);
        Assert.True(Controller.DefenseSelectionImage.enabled && !Controller.AttackSelectionImage.enabled);
        Press("ActionOne");
        Assert.Equal(3, Controller.TalismanSelection);
        Assert.True(Controller.SpeedSelectionImage.enabled && !Controller.DefenseSelectionImage.enabled);
        Press("ActionOne");
        Assert.Equal(1, Controller.TalismanSelection);
        Assert.True(Controller.AttackSelectionImage.enabled && !Controller.SpeedSelectionImage.enabled);

        Press("ActionOne");
        // From 1, one press selects 2, Defend. Shifting into it takes 30 of the 100 stamina,
        // halves the speed multiplier, starts the defend particles and moves the camera off the
        // origin in x or y.
        Play("ActionTwo");
        Assert.Equal(ShiftType.Defend, Player.PlayerShapeShiftType);
        Assert.Equal(70, Player.Stamina);
        Assert.Equal(0.5f, Player.ShiftSpeedMultiplier);
        Assert.True(Player.ShiftDefensePS.isPlaying);
        Assert.Contains("anim Player ShapeShiftDefend", Events);
        Assert.NotEqual(Vector3.zero, (Vector3)(Vector2)Camera.main.transform.position);

        Play("");
        // These presses select 3 and then wrap to 1, Attack. Two more shifts of 30 each take
        // stamina from 70 to 10 plus whatever came back, so it stays under 30 and the greyed-out
        // image shows. A third shift then only plays CantUse.
        Shift(1);
        Shift(1);
        Assert.Equal(ShiftType.Attack, Player.PlayerShapeShiftType);
        Assert.True(Player.Stamina < 30);
        Assert.True(Controller.TalismanGreyedOutImage.enabled);
        Shift(1);
        Assert.Equal("sound CantUse", Events.Last(e => e.StartsWith("sound")));
        Assert.Equal(ShiftType.Attack, Player.PlayerShapeShiftType);
    }

    [Fact]
    public void StaminaComesBackAPointAtATimeAndTheHudFollowsIt()
    {
        StartGame();
        Play("ActionFour");
        Play("*56");
        // The attack leaves 90 stamina; 56 frames later it is 95, and the bar's x scale follows as
        // stamina over 100.
        Assert.Equal(95, Player.Stamina);
        Assert.Contains("text Stamina Text: Stamina: 95", Events);
        Assert.Equal(0.95f, Controller.StaminaBarImage.transform.localScale.x, 3);
        // 150 more frames bring stamina to 100 and leave it there.
        Play("*150");
        Assert.Equal(100, Player.Stamina);
        Player.TakeDamage(20);
        Play("");
        // Health shows 90 after TakeDamage(20), and the health bar's x scale follows as 0.9.
        Assert.Contains("text Health Text: Health: 90", Events);
        Assert.Equal(0.9f, Controller.HealthBarImage.transform.localScale.x, 3);
    }

    [Fact]
    public void TheTurretFiresFourWaysTheAttackerChargesAndTheSpeedEnemyBounces()
    {
        StartGame();
        Spawn(Controller.DefendEnemy, -6, 6);
        Play("*102");
        // A Defend enemy fires within 102 frames, and that volley is four bullets.
        Assert.Equal(4, Count("+ Bullet"));
        Assert.Contains("sound TurretFire", Events);

        Transform attacker = Spawn(Controller.AttackEnemy, 6, 6).transform;
        Play("*40");
        // The Attack enemy holds still for 40 frames, then within 30 more has moved down and left
        // past 5.5 on both axes.
        Assert.Equal(new Vector3(6, 6, 0), attacker.position);
        Play("*30");
        Assert.True(attacker.position.x < 5.5f && attacker.position.y < 5.5f);

        var speed = Spawn(Controller.SpeedEnemy, 0, -6).GetComponent<Rigidbody2D>();
        Play("");
        // Velocity is read after the enemy's first frame.
        Vector2 first = speed.velocity;
        Play("*400");
        Assert.True(speed.velocity.x != first.x || speed.velocity.y != first.y);
        // 400 frames later its direction has changed but its speed has not, and it is still within
        // ±8.5, so it has bounced off the arena walls instead of leaving.
        Assert.Equal(first.magnitude, speed.velocity.magnitude, 3);
        Assert.InRange(speed.transform.position.x, -8.5f, 8.5f);
        Assert.InRange(speed.transform.position.y, -8.5f, 8.5f);
    }

    [Fact]
    public void EnemiesAndBulletsHurtThePlayerThroughTheFormsDefence()
    {
        StartGame();
        GameObject enemy = Spawn(Controller.SpeedEnemy, 0.8f, 0);
        Play("*2");
        // An enemy 0.8 away touches the player at once: within two frames health is 95 and the
        // player has been pushed left past -0.3, away from the enemy.
        Assert.Equal(95, Player.Health);
        Assert.Contains("sound DamageDone", Events);
        Assert.True(Player.transform.position.x < -0.3f);
        enemy.GetComponent<EnemyBehavior>().DoDamage(100);

        // Two presses take the talisman from 1 to 3, so the bullet meets the player in Speed form.
        Shift(2);
        GameObject prefab = Controller.DefendEnemy.GetComponent<EnemyBehavior>().projectile;
        var bullet = (GameObject)Object.Instantiate(prefab, Player.transform.position + new Vector3(0, 1.5f, 0), Quaternion.identity);
        bullet.GetComponent<BulletBehavior>().Fire(4);
        Play("*20");
        // The bullet is fired from 1.5 above the player; it hits within 20 frames, taking health
        // from 95 to 90, and is destroyed.
        Assert.Equal(90, Player.Health);
        Assert.True(bullet == null);

        bullet = (GameObject)Object.Instantiate(prefab, new Vector3(-6, 6, 0), Quaternion.identity);
        // A bullet that is never fired and hits nothing still exists 149 frames after it was made
        // and is gone by frame 151.
        Play("*149");
        Assert.False(bullet == null);
        Play("*2");
        Assert.True(bullet == null);
    }

    [Fact]
    public void AHealthPickupGivesBackTwentyFiveHealthAndGoes()
    {
        StartGame();
        Player.Health = 50;
        Object.Instantiate(Controller.HealthPickup, new Vector3(2, 0, 0), Quaternion.identity);
        Play("Horizontal=1 *20");
        // Starting from 50 health, walking right onto a pickup at x = 2 gives back 25 to reach 75,
        // and the sparkle is made at the pickup's place.
        Assert.Equal(75, Player.Health);
        Assert.Contains("sound HealthPickup", Events);
        Assert.Contains("+ Pickup Sparkle (2, 0)", Events);
        Assert.Contains("- Health Pickup", Events);

        // Loot is random, but the base class seeds Random with 1, so the count of health pickups
        // from a hundred drops is the same on every run.
        for (int i = 0; i < 100; i++) Controller.DropLoot(Vector3.zero);
        Assert.InRange(Count("+ Health Pickup"), 5, 30);
    }

    [Fact]
    public void AtZeroHealthThePlayerDiesAndTheBeatenHighScoreIsKept()
    {
        StartGame();
        Controller.EnemyWave = 4;
        Die();
        Assert.Contains("sound PlayerDeath", Events);
        Assert.Contains("- Player", Events);
        Assert.Contains("text Wave Score: You Survived 3 waves!", Events);
        Assert.Contains("on Game Over Menu", Events);
        // Wave 4 means 3 waves survived; the base class cleared the saved prefs, so 3 beats 0 and
        // is saved.
        Assert.Equal(3, PlayerPrefs.GetInt("HighScore"));
        Assert.Equal(Color.red, Find("Death").GetComponent<ParticleSystem>().startColor);

        Press("R");
        Controller.EnemyWave = 2;
        Die();
        // Dying at wave 2 (1 wave survived) leaves the saved 3 in place, and the menu reached
        // through Escape shows it.
        Assert.Equal(3, PlayerPrefs.GetInt("HighScore"));
        Press("Escape");
        Assert.Contains("text High Score: High Score: 3", Events);
    }

    [Fact]
    public void TheGameOverMenuRestartsOrGoesBackToTheMenu()
    {
        StartGame();
        Die();
        Press("R");
        // R reloads scene 1, the game scene.
        Assert.Equal("scene 1", Events.Last(e => e.StartsWith("scene")));
        Die();
        Press("Down");
        // The game-over highlight starts at y = 0; Down moves it to -1 and Up brings it back.
        Assert.Equal(-1, Controller.highlight.transform.position.y);
        Press("Up");
        Assert.Equal(0, Controller.highlight.transform.position.y);
        Press("Submit");
        Assert.Equal("scene 1", Events.Last(e => e.StartsWith("scene")));
        // StartGame, R and this Submit have each loaded scene 1, which makes three loads.
        Assert.Equal(3, Events.Count(e => e == "scene 1"));
        Die();
        Press("Escape");
        Assert.Equal("scene 0", Events.Last(e => e.StartsWith("scene")));
        StartGame();
        Die();
        Press("Down");
        // Down then Submit chooses the second item, which goes back to the menu, scene 0.
        Press("Submit");
        Assert.Equal("scene 0", Events.Last(e => e.StartsWith("scene")));
    }

    [Fact]
    public void ParticleEffectsGoOnceTheyHavePlayed()
    {
        StartGame();
        // Instantiate on a component returns the copy's matching component; ps is used as it
        // stands.
        var puff = (ParticleSystem)Object.Instantiate(Controller.GreySquare.GetComponent<GreySquareBehavior>().ps, Vector3.zero, Quaternion.identity);
        Play("*10");
        Assert.True(puff.isPlaying);
        Play("*45");
        // Still playing after 10 frames; by frame 55 it has stopped and its object has been
        // destroyed.
        Assert.True(puff == null);
        Assert.Contains("- Spawn Puff", Events);
    }
}
