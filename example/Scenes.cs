// The scenes "menu" and "scene3", built in code as the editor would have laid them out: objects,
// components, field values and button wiring. Art and sound are blank placeholders, and every
// level has one plain layout with only the variants that the game's jobs need.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes {
    static TextAsset path;

    public static void Register() {
        path = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "path.xml")));
        Engine.Register("menu", Menu);
        Engine.Register("scene3", Game);
    }

    // Presses the Button on the active object of that name; false when there is none.
    public static bool Click(string name) {
        Button button = Engine.Active().Where(g => g.name == name).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
        button?.onClick.Invoke();
        return button != null;
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged", bool active = true) {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y);
        g.SetActive(active);
        return g;
    }

    static Button MakeButton(string name, Transform parent, UnityAction onClick) {
        GameObject g = Make(name, parent);
        Button button = g.AddComponent<Button>();
        button.targetGraphic = g.AddComponent<Graphic>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    // A box that the 2D triggers see, moving at speed up the screen (down when negative).
    static GameObject Body(string name, Transform parent, float x, float y, string tag, float speed, float width, float height, bool active = true) {
        GameObject g = Make(name, parent, x, y, tag, active);
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        g.AddComponent<Rigidbody2D>().velocity = new Vector2(0, speed);
        return g;
    }

    // The camera, the canvas and the sign-in script that both scenes start with.
    static GameObject Basics() {
        GameObject g = Make("Main Camera", null, 0, 0, "MainCamera");
        g.transform.localPosition = new Vector3(0, 0, -10);
        g.AddComponent<Camera>();
        Make("Canvas").AddComponent<Canvas>();
        Make("ggPS").AddComponent<ggPS>();
        return g;
    }

    static void Menu() {
        Basics();
        GameObject menu = Make("Menu");
        menu.AddComponent<AudioSource>();
        GamePlayButtons buttons = menu.AddComponent<GamePlayButtons>();
        buttons.begin = new AudioClip();
        buttons.button = MakeButton("Play", null, buttons.play_Game).gameObject;
        buttons.button.AddComponent<Animator>().enabled = false;
        MakeButton("Quit", null, buttons.quitGame);
        Button rate = MakeButton("Rate", null, null);
        Button leaderboard = MakeButton("Leaderboard", null, null);
        Button joystick = MakeButton("Joystick", null, null);
        openURL url = joystick.gameObject.AddComponent<openURL>();
        rate.onClick.AddListener(url.spaceshipAsteroids);
        leaderboard.onClick.AddListener(url.openLeaderBoard);
        joystick.onClick.AddListener(url.joystick);
        MakeButton("Mute", null, url._mute);
        url._joystickEnabled = Make("Joystick On", null, 0, 0, "Untagged", false);
        url._joystickDisabled = Make("Joystick Off", null, 0, 0, "Untagged", false);
        for (int i = 0; i < 5; i++) {
            MakeButton("Level " + (i + 1), null, null).gameObject.AddComponent<levelSelector>().level = i;
        }
        GameObject scores = Make("Scores");
        scores.AddComponent<getScores>().scoresText = scores.AddComponent<Text>();
    }

    static void Game() {
        Basics().AddComponent<cShaker>();
        GameObject score = Make("Score", null, 0, 4.5f);
        score.AddComponent<scoreManager>().scoreText = score.AddComponent<Text>();
        PlayerController pc = Player();
        GameObject joystick = Make("joystick", null, 0, -3.5f, "joystick");
        GameManager gm = Make("GameManager", null, 0, 0, "GameManager").AddComponent<GameManager>();
        gm.player = pc.gameObject;
        gm.lives = 3;
        gm.joystick = joystick;
        gm.levelNumberDisplay = Make("LevelNumber", null, 0, 4.2f).AddComponent<Text>();
        gm.lifes = Row("life ", 3, -4.7f);
        gm.flags = Row("flag ", 5, -4.4f);
        gm.FithlevelMarker = Row("marker ", 15, -4.1f);
        gm.missionComplete = Make("MissionComplete", null, 0, 0, "Untagged", false);
        MakeButton("Next", gm.missionComplete.transform, () => gm.StartCoroutine("nextLevel"));
        gm.rewardVideo = Make("RewardVideo", null, 0, 0, "Untagged", false);
        MakeButton("Reward", gm.rewardVideo.transform, gm.rewardLife);
        MakeButton("Menu", gm.rewardVideo.transform, () => gm.StartCoroutine("loadMainMenu"));
        gm.DeathMenu = Make("DeathMenu");
        MakeButton("Restart", gm.DeathMenu.transform, gm.Restart);
        gm.ggScore = Make("ggScore", null, 0, 0, "Untagged", false);

        GameObject shot = Body("enemy shot", null, 0, 0, "enemyProjectile", -5, 0.1f, 0.3f, false);
        gm.explosionEffect = Make("explosion", null, 0, 0, "Untagged", false);
        gm.explosionEffect.AddComponent<SpriteRenderer>();
        GameObject drop = Body("powerup2", null, 0, 0, "powerup2", -1.5f, 0.3f, 0.3f, false);
        GameObject healthBar = Make("health bar", null, 0, 0, "Untagged", false);
        Make("slider", healthBar.transform).AddComponent<Slider>();
        gm.levels = new GameObject[51];
        for (int i = 0; i < gm.levels.Length; i++) {
            gm.levels[i] = Level(i, shot, gm.explosionEffect, drop, healthBar);
        }
    }

    static GameObject[] Row(string name, int count, float y) {
        return Enumerable.Range(1, count).Select(i => Make(name + i, null, i * 0.3f - 2.6f, y)).ToArray();
    }

    static PlayerController Player() {
        GameObject p = Make("player", null, 0, -1.15f, "Player");
        Make("wing collider", p.transform).AddComponent<BoxCollider2D>().size = new Vector2(1.9f, 0.5f);
        p.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
        PlayerController pc = p.AddComponent<PlayerController>();
        pc.Player = p;
        pc.shields = Make("shield", p.transform);
        pc.shields.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        pc.player2 = Make("player2", p.transform, 0.7f, 0, "Untagged", false);
        pc.muzzle1 = Make("muzzle1", p.transform, 0, 0.6f).transform;
        pc.muzzle2 = Make("muzzle2", p.transform, -0.3f, 0.6f).transform;
        pc.muzzle3 = Make("muzzle3", p.transform, 0.3f, 0.6f).transform;
        p.AddComponent<SpriteRenderer>();
        p.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        p.AddComponent<Rigidbody2D>();
        p.AddComponent<AudioSource>();
        pc.explosion = p.AddComponent<AudioSource>();
        pc.laser = Body("laser", null, 0, 0, "projectile", 10, 0.1f, 0.3f, false);
        pc.PlayerDeathPS = Make("ship explosion", null, 0, 0, "Untagged", false);
        pc.laserSound = new AudioClip();
        pc.shipExplosion = new AudioClip();
        pc.fireRate = 0.4f;
        pc.moveSpeed = 10;
        return pc;
    }

    // Levels take turns at the three group movers; every fifth level adds a boss, level 2 a bonus
    // invader and a double-fire power-up, level 3 a rapid-fire one.
    static GameObject Level(int index, GameObject shot, GameObject explosion, GameObject drop, GameObject healthBar) {
        GameObject level = Make("level " + (index + 1), null, 0, 0, "Untagged", false);
        GameObject wave = Make("wave", level.transform, 0, 2.65f);
        wave.AddComponent<AttackEnabled>();
        if (index % 3 == 0) {
            wave.AddComponent<formation>();
        } else if (index % 3 == 1) {
            wave.AddComponent<enemyMove>().letMove = true;
        } else {
            wave.AddComponent<groupMove>().waypoints1 = new[] { new Vector3(0.5f, 2.65f, 0), new Vector3(-0.5f, 2.65f, 0) };
        }
        Transform[] slots = Enumerable.Range(0, 4).Select(i => Make("slot " + (i + 1), wave.transform, i - 1.5f, 0).transform).ToArray();
        Invader("e1", wave.transform, slots[0], -2.5f, 3.35f, MoveToStart.mState.diveIn, true, 0, shot, explosion);
        Invader("e2", wave.transform, slots[1], -2.5f, 3.35f, MoveToStart.mState.diveIn, true, 0.6f, shot, explosion);
        Invader("e3", wave.transform, slots[2], 0, 2.85f, MoveToStart.mState.diveTop, true, 1.2f, shot, explosion);
        Invader("e4", wave.transform, slots[3], 1.5f, 0, MoveToStart.mState.diveIn, false, 0, shot, explosion).defObject = new[] { drop };
        if (index % 5 == 4) {
            GameObject boss = Make("boss", level.transform, 0, 4, "invaders");
            boss.AddComponent<SpriteRenderer>();
            boss.AddComponent<AudioSource>();
            boss.AddComponent<BoxCollider2D>();
            enemieDamage damage = boss.AddComponent<enemieDamage>();
            damage.boss = true;
            damage.enemyMaxHp = 5;
            damage.scorePoint = 500;
            damage.explosionEffect = damage.bossDeathEffect = explosion;
            damage.defObject = new GameObject[0];
            boss.AddComponent<enemyUI>().healthPrefab = healthBar;
        }
        if (index == 1) {
            GameObject bonus = Make("bonus wave", level.transform);
            bonus.AddComponent<AttackEnabled>();
            Invader("b1", bonus.transform, null, -3, 2, MoveToStart.mState.bonus, true, 2, shot, explosion).bonus = true;
            Body("powerup1", level.transform, 0, 6, "powerup1", -1, 0.3f, 0.3f);
        }
        if (index == 2) {
            Body("powerup", level.transform, 0, 6, "powerup", -1, 0.3f, 0.3f);
        }
        return level;
    }

    static enemieDamage Invader(string name, Transform group, Transform slot, float x, float y, MoveToStart.mState state, bool dive, float waitTime, GameObject shot, GameObject explosion) {
        GameObject e = Make(name, group, x, y, "invaders");
        e.AddComponent<SpriteRenderer>();
        e.AddComponent<AudioSource>();
        e.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        enemieDamage damage = e.AddComponent<enemieDamage>();
        damage.scorePoint = 100;
        damage.explosionEffect = explosion;
        damage.defObject = new GameObject[0];
        MoveToStart move = e.AddComponent<MoveToStart>();
        move.originalPos = slot;
        move.xmlRawFile = path;
        move.speed = 3;
        move.catmull = true;
        move.dive = dive;
        move._mStates = state;
        move.waitTime = waitTime;
        MoveAttack attack = e.AddComponent<MoveAttack>();
        attack.enabled = false;
        attack.StartPosition = slot;
        attack.pathDuration = 1.35f;
        attack.moveS = new AudioClip();
        enemyFire fire = e.AddComponent<enemyFire>();
        fire.enabled = false;
        fire.projectile = shot;
        fire.muzzle = e;
        return damage;
    }
}
