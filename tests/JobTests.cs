/*
 * These tests play the example game against the stubbed engine. Each test calls Boot, or Reset and
 * Load, to start a scene, advances simulated time with Engine.Run, and drives it by setting Input
 * fields and clicking buttons through Scenes.Click. It then asserts on the objects it finds, on
 * Text contents, on PlayerPrefs and on captured console output. All tests share static state: the
 * Engine, PlayerPrefs, Input, Console streams, the current culture and the singletons such as
 * PlayerController.current. For that reason they run one at a time.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of ../shared/jobs.md, played on the example's own scenes, then the rules the
// jobs rest on.
public class JobTests {
    /// <summary>
    /// Registers the example's scenes once, before the first test runs, so that Engine.Load can
    /// find them by name.
    /// </summary>
    static JobTests() {
        Scenes.Register();
    }

    /// <summary>
    /// Reset runs before the level is written, so the saved level survives into Load. The default
    /// of -1 leaves no level pref at all. The level is zero-based: Boot("scene3", 4) shows "Level
    /// 5".
    /// </summary>
    static void Boot(string scene, int level = -1) {
        Engine.Reset();
        if (level >= 0) PlayerPrefs.SetInt("level", level);
        Engine.Load(scene);
    }

    static bool Shown(string name) { return GameObject.Find(name) != null; }
    /// <summary>
    /// If no object has that name, Find returns null and the GetComponent call throws. The test
    /// then fails instead of comparing against a missing text.
    /// </summary>
    static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    static int Count(string name) { return Engine.Active().Count(g => g.name == name); }

    /// <summary>
    /// Swaps Console.Out for a StringWriter and restores the old writer in finally, even if the
    /// action throws. Returns everything the action printed: OpenURL lines, ad lines and
    /// leaderboard lines.
    /// </summary>
    static string Output(System.Action action) {
        TextWriter was = System.Console.Out;
        StringWriter into = new StringWriter();
        System.Console.SetOut(into);
        try { action(); } finally { System.Console.SetOut(was); }
        return into.ToString();
    }

    /// <summary>
    /// best changes only if LoadScores calls back before returning, because the value is returned
    /// right away. It is -1 when the board has no scores, and otherwise the player's own score on
    /// board 2.
    /// </summary>
    static long Posted() {
        long best = -1;
        PlayGamesPlatform.Instance.LoadScores("YOUR_LEADERBOARD_ID_2", LeaderboardStart.PlayerCentered, 10, LeaderboardCollection.Public,
            LeaderboardTimeSpan.AllTime, data => best = data.Scores.Length == 0 ? -1 : data.PlayerScore.value);
        return best;
    }

    // A shot of that prefab lands on the target at the next physics step.
    static void Hit(GameObject target, GameObject prefab) {
        MF_AutoPool.Spawn(prefab, target.transform.position, Quaternion.identity);
        Engine.Run(0.05f);
    }

    static GameObject Laser { get { return PlayerController.current.laser; } }
    /// <summary>
    /// Borrows the projectile prefab from invader e4, so the scene must contain an e4 with an
    /// enemyFire.
    /// </summary>
    static GameObject EnemyShot { get { return GameObject.Find("e4").GetComponent<enemyFire>().projectile; } }

    /// <summary>
    /// The 1.5 s wait matches the wait in the hit-ship test before the first hit. With lives set to
    /// 0, the hit that follows costs the last life. A 0.1 s step passes with the new score before
    /// that hit.
    /// </summary>
    static void LoseTheLastLife(int score) {
        Boot("scene3");
        Engine.Run(1.5f);
        GameManager.current.lives = 0;
        scoreManager.current.scoreCount = score;
        Engine.Run(0.1f);
        Hit(PlayerController.current.gameObject, EnemyShot);
    }

    /// <summary>
    /// Destroys every object tagged invaders, then runs 0.5 s so the game can react to the empty
    /// wave.
    /// </summary>
    static void ClearWave() {
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("invaders")) UnityEngine.Object.Destroy(g);
        Engine.Run(0.5f);
    }

    [Fact]
    public void PlayStartsTheGameAndTheMenuClearsTheSavedLevel() {
        // Saves level 3 before the menu loads, so the assertion after it proves that the menu
        // deletes the key.
        Boot("menu", 3);
        Assert.False(PlayerPrefs.HasKey("level"));
        Animator animator = GameObject.Find("Play").GetComponent<Animator>();
        Scenes.Click("Play");
        // The scene switch and the animator show up only after time is run.
        Engine.Run(0.1f);
        Assert.True(animator.enabled);
        Assert.Equal("scene3", Engine.sceneName);
    }

    [Fact]
    public void ALevelDotStartsTheGameOnItsLevel() {
        Boot("menu");
        // The level dot must be clicked before Play. Its label matches the level number the game
        // then shows.
        Scenes.Click("Level 3");
        Scenes.Click("Play");
        Engine.Run(0.1f);
        Assert.Equal("Level 3", TextOf("LevelNumber"));
        Assert.True(Shown("level 3"));
        Assert.False(Shown("level 1"));
    }

    [Fact]
    public void TheJoystickSettingShowsTheJoystickAndFiresThroughItsButton() {
        Boot("menu");
        Scenes.Click("Joystick");
        Assert.True(Shown("Joystick On"));
        Scenes.Click("Play");
        // While the joystick setting is on, holding the mouse must fire nothing. A laser appears
        // only once the ETC button named "Button jump" is pressed.
        Engine.Run(1.2f);
        Input.mouseButton = true;
        Engine.Run(0.5f);
        Assert.Equal(0, Count("laser(Clone)"));
        ETCInput.SetButton("Button jump", true);
        Engine.Run(0.5f);
        Assert.True(Shown("joystick"));
        Assert.True(Count("laser(Clone)") > 0);
        // Returning to the menu and clicking Joystick again turns the setting off and deletes its
        // key.
        Engine.Load("menu");
        Scenes.Click("Joystick");
        Assert.False(PlayerPrefs.HasKey("joystick"));
        Assert.True(Shown("Joystick Off"));
    }

    [Fact]
    public void MuteTogglesTheSound() {
        Boot("menu");
        Scenes.Click("Mute");
        // Each click flips the volume between 0 and 1. The "muted" key exists only while the sound
        // is muted.
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(PlayerPrefs.HasKey("muted"));
        Scenes.Click("Mute");
        Assert.Equal(1f, AudioListener.volume);
        Assert.False(PlayerPrefs.HasKey("muted"));
    }

    [Fact]
    public void RateOpensTheStorePage() {
        Boot("menu");
        Assert.StartsWith("OpenURL https://play.google.com/store/apps/details", Output(() => Scenes.Click("Rate")));
        Assert.True(PlayerPrefs.HasKey("rated"));
    }

    [Fact]
    public void TheLeaderboardShowsThePostedScore() {
        Boot("scene3");
        // The score gets one frame before it is posted. On the menu, clicking Leaderboard prints
        // the board, player and score. The next frame writes the name and score on two lines into
        // the Scores text.
        scoreManager.current.scoreCount = 40;
        Engine.Run(0.1f);
        ggPS.current.postScoreToGG();
        Engine.Load("menu");
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID_2: local player 40", Output(() => Scenes.Click("Leaderboard")));
        Engine.Run(0.1f);
        Assert.Equal("local player\n40", TextOf("Scores"));
    }

    [Fact]
    public void QuitClosesTheAppAndAGameFirstPostsItsHiScore() {
        Boot("menu");
        Scenes.Click("Quit");
        Assert.True(Engine.quit);
        // The second half checks that Application.Quit during a game posts 70 to board 2.
        Boot("scene3");
        scoreManager.current.scoreCount = 70;
        Engine.Run(0.1f);
        Application.Quit();
        Assert.Equal(70, Posted());
    }

    [Fact]
    public void ALevelStartsWithItsNumberLivesFlagAndWave() {
        // Level index 4 is shown as "Level 5". It starts with all three life icons, one flag, no
        // second flag, no marker, no joystick, and its own wave including a boss.
        Boot("scene3", 4);
        Assert.Equal("Level 5", TextOf("LevelNumber"));
        Assert.True(Shown("life 1") && Shown("life 2") && Shown("life 3"));
        Assert.True(Shown("flag 1"));
        Assert.False(Shown("flag 2") || Shown("marker 1") || Shown("joystick"));
        Assert.True(Shown("level 5") && Shown("boss"));
        Assert.False(Shown("level 1"));
    }

    [Fact]
    public void InvadersFlyInOnTheirPathsAndSettleInTheirSlots() {
        // On a device whose locale writes 0,6 for 0.6; the data file keeps its points.
        CultureInfo was = CultureInfo.CurrentCulture;
        // The clone has a comma as the decimal separator and a dot as the group separator. Only
        // the parsing done during Boot runs under this culture, and finally restores the old
        // culture even when Boot throws.
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try {
            Boot("scene3", 1);
        } finally {
            CultureInfo.CurrentCulture = was;
        }
        GameObject e1 = GameObject.Find("e1"), b1 = GameObject.Find("b1");
        float nearest = float.MaxValue;
        // 300 frames at 1/60 s make 5 s. The loop records e1's closest approach to the point (0.6,
        // 0.8), which its flight path must pass within 0.1.
        for (int i = 0; i < 300; i++) {
            Engine.Run(1 / 60f);
            nearest = System.Math.Min(nearest, Vector3.Distance(e1.transform.position, new Vector3(0.6f, 0.8f)));
        }
        Assert.True(nearest < 0.1f);
        // After those 5 s, e1 has left its dive and sits in slot 1. A further 1.5 s later, b1 must
        // be inactive.
        Assert.False(e1.GetComponent<MoveToStart>().dive);
        Assert.True(Vector3.Distance(e1.transform.position, GameObject.Find("slot 1").transform.position) < 0.1f);
        Engine.Run(1.5f);
        Assert.False(b1.activeSelf);
    }

    [Fact]
    public void EachGroupMoverMovesItsWave() {
        // Level indexes 0 to 2 each run a wave mover. After 5 s, the wave's x position must differ
        // from where it started.
        for (int level = 0; level < 3; level++) {
            Boot("scene3", level);
            Transform wave = GameObject.Find("wave").transform;
            Vector3 start = wave.position;
            Engine.Run(5);
            Assert.NotEqual(start.x, wave.position.x);
        }
    }

    [Fact]
    public void InvadersDiveFireAndReturn() {
        Boot("scene3");
        Input.touches = new[] { new Touch { position = new Vector2(54, 100) } };
        MoveAttack[] attacks = Engine.Active().Select(g => g.GetComponent<MoveAttack>()).Where(m => m != null).ToArray();
        bool[] dived = new bool[attacks.Length];
        bool returned = false;
        // Runs at most 1800 frames, which is 30 s. An invader with MoveAttack on must have no
        // parent. On the frame it is first seen diving, its enemyFire must be on. The loop ends
        // once an invader that has dived is active and has a parent again.
        for (int i = 0; i < 1800 && !returned; i++) {
            Engine.Run(1 / 60f);
            for (int k = 0; k < attacks.Length; k++) {
                if (attacks[k].enabled && attacks[k].gameObject.activeSelf) {
                    Assert.Null(attacks[k].transform.parent);
                    Assert.True(dived[k] || attacks[k].GetComponent<enemyFire>().enabled);
                    dived[k] = true;
                } else if (dived[k] && attacks[k].gameObject.activeSelf && attacks[k].transform.parent != null) {
                    returned = true;
                }
            }
        }
        Assert.True(returned);
        Assert.True(Count("enemy shot(Clone)") > 0);
    }

    [Fact]
    public void TheShipFollowsTheFingerWithinItsBounds() {
        Boot("scene3");
        Transform ship = PlayerController.current.transform;
        // The stub camera maps 96 px to one unit around x 270, so x 174 is one unit left of
        // centre. That gives x -1 if the camera sits at x 0, while y stays at -1.15. A touch at
        // the right edge, x 540, stops the ship at x 2.25.
        Input.touches = new[] { new Touch { position = new Vector2(270 - 96, 900) } };
        Engine.Run(1);
        Assert.Equal(-1f, ship.position.x, 3);
        Assert.Equal(-1.15f, ship.position.y, 3);
        Input.touches = new[] { new Touch { position = new Vector2(540, 900) } };
        Engine.Run(1);
        Assert.Equal(2.25f, ship.position.x, 3);
    }

    [Fact]
    public void HoldingTheMouseFiresFromMuzzleOneAtTheFireRate() {
        Boot("scene3");
        // Clears the wave so that nothing is hit or shoots back. Holding fire for 0.9 s then
        // yields three lasers, all at x 0 from the centre muzzle. This fits the 0.4 s fire rate
        // asserted in the power-up test, with shots near 0, 0.4 and 0.8 s.
        ClearWave();
        Input.mouseButton = true;
        Engine.Run(0.9f);
        GameObject[] lasers = Engine.Active().Where(g => g.name == "laser(Clone)").ToArray();
        Assert.Equal(3, lasers.Length);
        Assert.All(lasers, l => Assert.Equal(0f, l.transform.position.x, 3));
    }

    [Fact]
    public void PowerUpsGiveDoubleAndRapidFireUntilTheirTimeIsUp() {
        Boot("scene3", 1);
        PlayerController pc = PlayerController.current;
        Engine.Run(1.5f);
        // Moves the power-up to (0, -0.5), where the ship must pick it up within 0.5 s. Double
        // fire turns on player2, and a laser appears left of x -0.2.
        GameObject.Find("powerup1").transform.position = new Vector3(0, -0.5f);
        Engine.Run(0.5f);
        Assert.True(pc.doubleFire && pc.player2.activeSelf);
        Input.mouseButton = true;
        Engine.Run(0.1f);
        Assert.Contains(Engine.Active(), g => g.name == "laser(Clone)" && g.transform.position.x < -0.2f);
        Boot("scene3", 2);
        pc = PlayerController.current;
        Engine.Run(1.5f);
        // Level index 2 holds the rapid-fire power-up. The fire rate drops to 0.25 and returns to
        // 0.4 after 5 s.
        GameObject.Find("powerup").transform.position = new Vector3(0, -0.5f);
        Engine.Run(0.5f);
        Assert.True(pc.rapidFire);
        Assert.Equal(0.25f, pc.fireRate);
        Engine.Run(5);
        Assert.False(pc.rapidFire);
        Assert.Equal(0.4f, pc.fireRate);
    }

    [Fact]
    public void ShotInvadersScoreDoubleNearTheShipAndABossDiesOnItsLastHp() {
        Boot("scene3");
        // Destroying e4 scores 100 and leaves an explosion. An e3 with 2 hp survives one hit, and
        // its two hits still score 100 in total, so only the kill scores.
        Hit(GameObject.Find("e4"), Laser);
        Assert.Equal(100, scoreManager.current.scoreCount);
        Assert.False(Shown("e4"));
        Assert.True(Shown("explosion(Clone)"));
        Boot("scene3");
        enemieDamage tough = GameObject.Find("e3").GetComponent<enemieDamage>();
        tough.enemyMaxHp = tough.enemyCurrentHP = 2;
        Hit(tough.gameObject, Laser);
        Assert.True(Shown("e3"));
        Hit(tough.gameObject, Laser);
        Assert.False(Shown("e3"));
        Assert.Equal(100, scoreManager.current.scoreCount);
        Boot("scene3");
        GameObject e4 = GameObject.Find("e4");
        // Placed at (0, 1), near the ship, the same kill scores 200.
        e4.transform.position = new Vector3(0, 1);
        Hit(e4, Laser);
        Assert.Equal(200, scoreManager.current.scoreCount);

        Boot("scene3", 4);
        Engine.Run(0.1f);
        GameObject boss = GameObject.Find("boss");
        Hit(boss, Laser);
        Hit(boss, Laser);
        // Two hits leave the boss bar at 60, which fits 5 hp: 3 of 5 left is 60 percent. No score
        // is given before the kill.
        Assert.Equal(60f, GameObject.Find("slider").GetComponent<Slider>().value, 3);
        Assert.Equal(0, scoreManager.current.scoreCount);
        Hit(boss, Laser);
        Hit(boss, Laser);
        Hit(boss, Laser);
        // The fifth hit scores 500. The boss stays visible, then is gone 0.5 s later with exactly
        // one more explosion.
        Assert.Equal(500, scoreManager.current.scoreCount);
        Assert.True(Shown("boss"));
        int explosions = Count("explosion(Clone)");
        Engine.Run(0.5f);
        Assert.False(Shown("boss"));
        Assert.Equal(explosions + 1, Count("explosion(Clone)"));
    }

    [Fact]
    public void ABossHealthLosesOneHpAHitOnItsBarAndGoesAtZero() {
        Boot("scene3");
        // Builds a boss by hand with 2 hp and borrows the health-bar prefab from level index 4.
        // One hit leaves 1 of 2 hp, so the bar reads 50. The laser is used up by the hit, and the
        // second hit deactivates the boss.
        GameObject boss = new GameObject("big boss");
        boss.AddComponent<BoxCollider2D>();
        boss.AddComponent<bossHealth>().enemyMaxHp = 2;
        boss.AddComponent<enemyUI>().healthPrefab = GameManager.current.levels[4].GetComponentInChildren<enemyUI>().healthPrefab;
        Hit(boss, Laser);
        Assert.Equal(50f, GameObject.Find("slider").GetComponent<Slider>().value, 3);
        Assert.False(Shown("laser(Clone)"));
        Hit(boss, Laser);
        Assert.False(boss.activeSelf);
    }

    [Fact]
    public void TheHiScoreFollowsTheScoreAndIsClearedOnTheFirstPlay() {
        // Skips Boot so that HiScore 900 can be saved before the load. A score of 150 then becomes
        // the hi score, so the 900 did not last. After a reload, a lower score of 20 leaves 150 in
        // place.
        Engine.Reset();
        PlayerPrefs.SetInt("HiScore", 900);
        Engine.Load("scene3");
        scoreManager.current.scoreCount = 150;
        Engine.Run(0.1f);
        Assert.Equal("150", TextOf("Score"));
        Assert.Equal(150, PlayerPrefs.GetInt("HiScore"));
        Engine.Load("scene3");
        scoreManager.current.scoreCount = 20;
        Engine.Run(0.1f);
        Assert.Equal(150, scoreManager.current.hiScoreCount);
    }

    [Fact]
    public void AHitShipLosesALifeShakesTheCameraAndReturnsShielded() {
        Boot("scene3");
        Engine.Run(1.5f);
        GameObject ship = PlayerController.current.gameObject;
        // A hit deactivates the ship, moves the camera away from x 0, removes life icon 3 and
        // leaves 2 lives.
        Hit(ship, EnemyShot);
        Assert.False(ship.activeSelf);
        Assert.NotEqual(0f, Camera.main.transform.position.x);
        Assert.False(Shown("life 3"));
        Assert.Equal(2, GameManager.current.lives);
        // 1.1 s later the ship is back with a shield and the camera is at x 0 again. An enemy shot
        // then does no harm, but moving e4 onto the ship deactivates it and leaves 1 life.
        Engine.Run(1.1f);
        Assert.True(ship.activeSelf && Shown("shield"));
        Assert.Equal(0f, Camera.main.transform.position.x);
        Hit(ship, EnemyShot);
        Assert.True(ship.activeSelf);
        GameObject.Find("e4").transform.position = ship.transform.position;
        Engine.Run(0.05f);
        Assert.False(ship.activeSelf);
        Assert.Equal(1, GameManager.current.lives);
    }

    [Fact]
    public void OutOfLivesShowsTheRewardVideoAndPostsTheHiScore() {
        LoseTheLastLife(300);
        Assert.True(Shown("RewardVideo"));
        Assert.Equal(300, Posted());
    }

    [Fact]
    public void RewardBringsTheShipBack() {
        LoseTheLastLife(0);
        // Clicking Reward brings the ship back and hides the reward video within 1.1 s.
        Scenes.Click("Reward");
        Engine.Run(1.1f);
        Assert.False(Shown("RewardVideo"));
        Assert.True(Shown("player"));
    }

    [Fact]
    public void MenuGoesBackToTheMenu() {
        LoseTheLastLife(0);
        Scenes.Click("Menu");
        Engine.Run(0.1f);
        Assert.Equal("menu", Engine.sceneName);
    }

    [Fact]
    public void AClearedWaveShowsMissionCompleteAndNextStartsTheNextLevel() {
        Boot("scene3", 2);
        // Clearing the wave prints the banner ad line. Clicking Next prints an interstitial line
        // and moves from "Level 3" to "Level 4", saving the zero-based level 3.
        Assert.Contains("Ad: banner shown", Output(ClearWave));
        Assert.True(Shown("MissionComplete"));
        string ads = Output(() => {
            Scenes.Click("Next");
            Engine.Run(0.5f);
        });
        Assert.Contains("Ad: interstitial", ads);
        Assert.False(Shown("MissionComplete"));
        Assert.Equal("Level 4", TextOf("LevelNumber"));
        Assert.Equal(3, PlayerPrefs.GetInt("level"));
        Assert.True(Shown("level 4") && Shown("flag 2"));
    }

    [Fact]
    public void RestartHidesTheDeathMenu() {
        Boot("scene3");
        Scenes.Click("Restart");
        Assert.False(Shown("DeathMenu"));
    }

    [Fact]
    public void EveryFifthLevelGetsAMarkerAndTheLastWrapsToTheFirst() {
        Boot("scene3", 4);
        ClearWave();
        string ads = Output(() => {
            Scenes.Click("Next");
            Engine.Run(0.5f);
        });
        // After level index 4, Next shows no interstitial. "Level 6" shows marker 1 and flag 1.
        Assert.DoesNotContain("Ad: interstitial", ads);
        Assert.True(Shown("marker 1") && Shown("flag 1"));
        Assert.Equal("Level 6", TextOf("LevelNumber"));
        // A saved level of 50, once cleared, wraps back to "Level 1" and saves level 0.
        Boot("scene3", 50);
        ClearWave();
        Scenes.Click("Next");
        Engine.Run(0.5f);
        Assert.Equal("Level 1", TextOf("LevelNumber"));
        Assert.Equal(0, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void NoMoreThanTwoInvadersDiveAtOnce() {
        Boot("scene3");
        Input.touches = new[] { new Touch { position = new Vector2(54, 100) } };
        int most = 0;
        // 240 steps of 0.1 s make 24 s. The result must equal 2, so at some point two invaders
        // dive together and never three.
        for (int i = 0; i < 40 * 6; i++) {
            Engine.Run(0.1f);
            most = System.Math.Max(most, Engine.Active().Count(g => g.GetComponent<MoveAttack>() != null && g.GetComponent<MoveAttack>().enabled));
        }
        Assert.Equal(2, most);
    }

    [Fact]
    public void APathFileWithoutANodeStopsTheInvaderAtStart() {
        // Uses Reset and Load directly, with no saved level. The added invader's path text has P1
        // but no node. The error must go to standard error naming MoveToStart.parseXmlFile, and
        // finally restores the old error writer.
        Engine.Reset();
        Engine.Load("scene3");
        GameObject e = new GameObject("bad");
        e.transform.parent = GameObject.Find("wave").transform;
        MoveToStart move = e.AddComponent<MoveToStart>();
        move.xmlRawFile = new TextAsset("<Data><P1>1,2</P1></Data>");
        TextWriter was = System.Console.Error;
        StringWriter errors = new StringWriter();
        System.Console.SetError(errors);
        try { Engine.Run(0.1f); } finally { System.Console.SetError(was); }
        Assert.Contains("MoveToStart.parseXmlFile", errors.ToString());
    }
}
