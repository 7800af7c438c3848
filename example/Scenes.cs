// The scenes of the game's build settings (0 menu, 1 game, 2 tutorial), built from the game's own scripts.
// They stand for Unity's scene files and prefabs, which can't be had here; the inspector values are chosen
// here, and art is blank: a sound is only its name, a particle system only plays and stops.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The array position is the scene number Engine.LoadScene takes: 0 Menu, 1 Game, 2 Tutorial.
    /// Engine.Scenes starts empty, so this must run before the first LoadScene, as Game.Start does.
    /// </summary>
    public static void Register() => Engine.Scenes = new System.Action[] { Menu, Game, Tutorial };

    static GameObject Make(string name, float x, float y, GameObject parent = null)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    static Text Label(string name, float x, float y, string text, GameObject parent = null)
    {
        var label = Make(name, x, y, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, float x, float y, GameObject parent = null) => Make(name, x, y, parent).AddComponent<Image>();

    /// <summary>
    /// The box is centred on the object and scaled with it. A trigger box only sends
    /// OnTriggerEnter2D and OnTriggerStay2D. A solid box pushes a body out of a bodyless box, which
    /// is how the arena walls stop things.
    /// </summary>
    static void Box(GameObject go, float width, float height, bool trigger = false)
    {
        var box = go.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// Deactivates the object and hands the same object back, so it can wrap a builder call. While
    /// inactive, the object is left out of Engine.Objects and is skipped when the scene is woken.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    // A particle effect that removes itself once it has played.
    static ParticleSystem Particle(string name)
    {
        // Prefab is applied before the components are added, so the object is already out of the
        // scene and its ParticleSystem is not woken when the scene loads.
        var go = Engine.Prefab(new GameObject(name));
        go.AddComponent<ParticleSystemKill>();
        return go.AddComponent<ParticleSystem>();
    }

    static void MainCamera()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<ShakeTest>();
    }

    static void Menu()
    {
        MainCamera();
        var menu = Make("Menu", 0, 0).AddComponent<MenuBehavior>();
        menu.ItemOne = Label("Tutorial", 0, 2, "Tutorial").gameObject;
        menu.ItemTwo = Label("Play", 0, 1, "Play").gameObject;
        menu.ItemThree = Label("Credits", 0, 0, "Credits").gameObject;
        menu.ItemFour = Label("Options", 0, -1, "Options").gameObject;
        menu.ItemFive = Label("Exit", 0, -2, "Exit").gameObject;
        menu.highlight = Picture("Highlight", 0, 2);
        menu.MaxIndex = 4;
        menu.CreditsScreen = Make("Credits Screen", 0, 0);
        Label("Credits Text", 0, 0, "Credits: press Submit or Cancel to go back", menu.CreditsScreen);
        Hidden(menu.CreditsScreen);
        menu.HightScoreText = Label("High Score", 0, 4, "");
    }

    static void Game() => Arena();

    static void Tutorial()
    {
        GameController game = Arena();
        game.IsTutorial = true;
        PlayerBehaviour player = game.Player.GetComponent<PlayerBehaviour>();
        player.Talisman = 1;
        player.Potions = 1;
        game.TutorialStageOne = Messages("Tutorial Stage One", "Move with Horizontal and Vertical.",
            "Attack with ActionFour, for 10 stamina.", "Kill the enemy to go on.");
        game.TutorialStageTwo = Messages("Tutorial Stage Two",
            "Attack beats Speed, Defend beats Attack, Speed beats Defend: only the right form hurts an enemy.",
            "ActionOne picks the next talisman, ActionTwo shifts into it for 30 stamina.",
            "Pick a talisman and shift into it.");
        game.TutorialStageThree = Make("Tutorial Stage Three", 0, 0);
        game.TutorialStageThree.AddComponent<TutStageThree>();
        Label("Tutorial Stage Three Text", 0, 3, "Well done! Press any key to play.", game.TutorialStageThree);
        Hidden(game.TutorialStageThree);
        // Arena does not return the bullet prefab it made, so it is read back from the Defend
        // Enemy prefab; all three arena prefabs hold that same bullet.
        GameObject bullet = game.DefendEnemy.GetComponent<EnemyBehavior>().projectile;
        // Unlike the arena's enemies, this one is built into the scene rather than made a prefab,
        // and it stays out of play while hidden.
        game.TutorialEnemyOne = Hidden(Enemy("Tutorial Enemy", EnemyBehavior.EnemyType.Speed, 1.5f, 0, bullet));
        // Each enemy is moved under Mix Of Enemies after it is made at its place, so the one
        // Hidden call below hides all three.
        game.MixOfEnemies = Make("Mix Of Enemies", 0, 0);
        Enemy("Attack Enemy", EnemyBehavior.EnemyType.Attack, -3, 3, bullet).transform.parent = game.MixOfEnemies.transform;
        Enemy("Defend Enemy", EnemyBehavior.EnemyType.Defend, 3, 3, bullet).transform.parent = game.MixOfEnemies.transform;
        Enemy("Speed Enemy", EnemyBehavior.EnemyType.Speed, 0, -3, bullet).transform.parent = game.MixOfEnemies.transform;
        Hidden(game.MixOfEnemies);
    }

    /// <summary>
    /// Builds a hidden stage holding three hidden labels, all at (0, 3), and hands them to a
    /// TutStageOneBehaviour. Tutorial uses it for stages one and two with different texts.
    /// </summary>
    static GameObject Messages(string name, string one, string two, string three)
    {
        var stage = Make(name, 0, 0);
        var messages = stage.AddComponent<TutStageOneBehaviour>();
        messages.messageOne = Hidden(Label(name + " Message One", 0, 3, one, stage).gameObject);
        messages.MessageTwo = Hidden(Label(name + " Message Two", 0, 3, two, stage).gameObject);
        messages.MessageThree = Hidden(Label(name + " Message Three", 0, 3, three, stage).gameObject);
        return Hidden(stage);
    }

    static GameObject Enemy(string name, EnemyBehavior.EnemyType type, float x, float y, GameObject bullet)
    {
        // Returns the enemy still in the scene; Arena turns its enemies into prefabs, while
        // Tutorial keeps them as live objects.
        var go = Make(name, x, y);
        go.tag = "Enemy";
        go.AddComponent<Rigidbody2D>();
        Box(go, 0.8f, 0.8f);
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        var enemy = go.AddComponent<EnemyBehavior>();
        enemy.TypeOfEnemy = type;
        enemy.MovementSpeed = 200;
        enemy.EnemyTypeAttackMultiplier = 1;
        enemy.TimeBetweenFire = 2;
        enemy.AttackPhaseLength = 1;
        enemy.FindPhaseLength = 1.5f;
        enemy.TurretFireAudio = Clip("TurretFire");
        enemy.projectile = bullet;
        return go;
    }

    static GameObject Bullet()
    {
        // Prefab is applied before anything is added, so the bullet never runs in the scene
        // itself; its 0.2 box is solid, not a trigger.
        var go = Engine.Prefab(new GameObject("Bullet") { tag = "Projectile" });
        go.AddComponent<Rigidbody2D>();
        Box(go, 0.2f, 0.2f);
        var bullet = go.AddComponent<BulletBehavior>();
        bullet.speed = 250;
        bullet.LifeTime = 3;
        return go;
    }

    static GameObject Player()
    {
        var go = new GameObject("Player") { tag = "Player" };
        go.AddComponent<Rigidbody2D>();
        Box(go, 1, 1);
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        // The 3 by 3 trigger box has no body of its own, but attachedRigidbody looks up the parent
        // chain and finds the player's. Step therefore skips the pair of player box and attack
        // box. An 0.8 enemy box still triggers it while its centre is under 1.9 units away on both
        // axes (1.5 + 0.4).
        var attack = Make("Attack Box", 0, 0, go);
        Box(attack, 3, 3, true);
        var trigger = attack.AddComponent<PlayerAttackTriggerBehaviour>();
        trigger.HitEnemyPS = Particle("Blocked Hit");
        trigger.SuccessfullHitPS = Particle("Hit");
        var player = go.AddComponent<PlayerBehaviour>();
        player.MovementSpeed = 300;
        player.ShiftAttackPS = Shift("Attack Shift", go);
        player.ShiftDefensePS = Shift("Defense Shift", go);
        player.ShiftSpeedPS = Shift("Speed Shift", go);
        player.DeathPS = Particle("Death");
        player.ShapeShiftAudio = Clip("ShapeShift");
        player.SpinAttackAudio = Clip("SpinAttack");
        player.CantUseAudio = Clip("CantUse");
        player.ClickAudio = Clip("Click");
        player.HealthPickup = Clip("HealthPickup");
        player.DamageDoneAudio = Clip("DamageDone");
        player.SpeedAudio = Clip("SpeedAttack");
        player.DefenseAttackAudio = Clip("DefenseAttack");
        return go;
    }

    static ParticleSystem Shift(string name, GameObject player)
    {
        var shift = Make(name, 0, 0, player).AddComponent<ParticleSystem>();
        // Cleared so the effect does not start when the scene is woken; it plays only when Play is
        // called on it.
        shift.playOnAwake = false;
        return shift;
    }

    static GameController Arena()
    {
        MainCamera();
        // Walls are bodyless solid boxes, 1 thick and 19 long, at ±9. The left one spans x -9.5 to
        // -8.5, so the open floor runs from -8.5 to 8.5 on each axis.
        Box(Make("Left Wall", -9, 0), 1, 19);
        Box(Make("Right Wall", 9, 0), 1, 19);
        Box(Make("Bottom Wall", 0, -9), 19, 1);
        Box(Make("Top Wall", 0, 9), 19, 1);
        var game = Make("Game Controller", 0, 0).AddComponent<GameController>();
        game.gameObject.AddComponent<AudioSource>();
        game.PlayerSpawn = Make("Player Spawn", 0, 0);
        game.Player = Player();
        // One bullet prefab is shared by all three enemy prefabs. When Engine.Copy clones an
        // enemy, references inside the copy are moved to the copy. The bullet lies outside the
        // copy, so every copy still points at this prefab.
        GameObject bullet = Bullet();
        game.AttackEnemy = Engine.Prefab(Enemy("Attack Enemy", EnemyBehavior.EnemyType.Attack, 0, 0, bullet));
        game.DefendEnemy = Engine.Prefab(Enemy("Defend Enemy", EnemyBehavior.EnemyType.Defend, 0, 0, bullet));
        game.SpeedEnemy = Engine.Prefab(Enemy("Speed Enemy", EnemyBehavior.EnemyType.Speed, 0, 0, bullet));
        // The grey square and health pickup are trigger boxes without bodies, so they only hear
        // about overlaps with boxes that have one, such as the player's or an enemy's.
        game.GreySquare = Engine.Prefab(new GameObject("Grey Square"));
        Box(game.GreySquare, 1, 1, true);
        game.GreySquare.AddComponent<GreySquareBehavior>().ps = Particle("Spawn Puff");
        game.HealthPickup = Engine.Prefab(new GameObject("Health Pickup"));
        Box(game.HealthPickup, 0.6f, 0.6f, true);
        game.HealthPickup.AddComponent<HealthPickupBehaviour>().DeathParticleSystem = Particle("Pickup Sparkle");
        game.MaxEnemyCount = 10;
        game.EnemyWave = 1;
        // The HUD sits at y 9.5 to 10, above the top wall's inner edge at 8.5; the four talisman
        // pictures share one spot at (6, 9.5).
        game.HealthText = Label("Health Text", -8, 9.5f, "");
        game.StaminaText = Label("Stamina Text", -4, 9.5f, "");
        game.HealthBarImage = Picture("Health Bar", -8, 10);
        game.StaminaBarImage = Picture("Stamina Bar", -4, 10);
        game.AttackSelectionImage = Picture("Attack Talisman", 6, 9.5f);
        game.DefenseSelectionImage = Picture("Defend Talisman", 6, 9.5f);
        game.SpeedSelectionImage = Picture("Speed Talisman", 6, 9.5f);
        game.TalismanGreyedOutImage = Picture("Talisman Greyed Out", 6, 9.5f);
        game.GameOverMenu = Make("Game Over Menu", 0, 0);
        game.GameOverWaveScore = Label("Wave Score", 0, 2, "", game.GameOverMenu);
        game.ItemOne = Label("Restart", 0, 0, "Restart", game.GameOverMenu).gameObject;
        game.ItemTwo = Label("Back To Menu", 0, -1, "Menu", game.GameOverMenu).gameObject;
        game.highlight = Picture("Game Over Highlight", 0, 0, game.GameOverMenu);
        Hidden(game.GameOverMenu);
        game.SpawnAudio = Clip("Spawn");
        game.EnemyDeathAudio = Clip("EnemyDeath");
        game.PlayerDeathAudio = Clip("PlayerDeath");
        return game;
    }
}
