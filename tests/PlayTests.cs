/*
 * Plays whole launches from the first run, using scripts of waits, touches, taps and shows, and
 * reads the printed screens back. Launch.Run returns one text in which each show adds a "-- screen
 * --" section. Launch.Play instead gives a Session whose Do calls run step by step in the same
 * launch, and With seeds saved prefs before the launch. Several helpers search the concatenated
 * output for the last line of an object, because later lines hold its newer state. Enemies are
 * found by their printed position and hit by throwing at a height above it, so every hit depends
 * on the timing of the tutorial and of the enemies walking in.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Play from the first launch: the tutorial, moving, throwing, hits, enemies, waves, pause and revive.
/// </summary>
public class PlayTests
{
    /// <summary>
    /// Holds the right zone, then the left zone, for 0.6 s each; after these two moves the tutorial
    /// lets the first wave in.
    /// </summary>
    const string Tutorial = "wait 1;down MoveForward 1500 300;wait 0.6;up MoveForward 1500 300;down MoveBack 200 300;wait 0.6;up MoveBack 200 300";

    /// <summary>
    /// Index 0 is the text before the first show, so index n is the screen printed by the n-th
    /// show.
    /// </summary>
    static string Screen(string output, int index) => output.Split("-- screen --")[index];

    /// <summary>
    /// Waits until the enemies have walked in, then throws at the first one's part at that height.
    /// </summary>
    static string HitFirstEnemy(Session play, float height, float degrees = 45)
    {
        // Twelve seconds after the tutorial the enemies have arrived; the throw aims at the
        // enemy's printed y plus height, and the 1.2 s wait lets the weapon land.
        string screen = play.Do(Tutorial + ";wait 12");
        (float x, float y) = Session.Where(screen, "Enemy");
        return play.Throw(screen, x, y + height, degrees) + play.Do("wait 1.2");
    }

    /// <summary>
    /// Scans right to left over whole lines, so it returns the most recent line starting with the
    /// name, or an empty string if there is none.
    /// </summary>
    static string Last(string output, string name) => Regex.Match(output, "^" + name + ".*$", RegexOptions.Multiline | RegexOptions.RightToLeft).Value;

    /// <summary>
    /// Throws at the head of the first standing enemy until the screen shows what is awaited.
    /// </summary>
    static string FightUntil(Session play, string awaited)
    {
        // Collects every throw and every screen across all rounds, so callers can count events
        // that scrolled past.
        var all = new System.Text.StringBuilder();
        string screen = play.Do("wait 1");
        // Stops after 30 rounds of about 1.5 s each even if the awaited text never shows.
        for (int i = 0; i < 30 && !screen.Contains(awaited); i++)
        {
            // Matches only an enemy line ending in its skin and an optional dust mark, so lines
            // marked ragdoll are skipped and the first standing enemy is chosen.
            Match enemy = Regex.Match(screen, @"^Enemy \((-?[\d.]+), (-?[\d.]+), 0\.00\) \S+ skin \S+( dust)?$", RegexOptions.Multiline);
            if (enemy.Success)
            {
                float x = float.Parse(enemy.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
                float y = float.Parse(enemy.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture);
                // Adds 1.6 above the enemy's printed y, the head height used by the other hit
                // tests.
                all.Append(play.Throw(screen, x, y + 1.6f));
            }
            screen = play.Do("wait 1.5");
            all.Append(screen);
        }
        return all.ToString();
    }

    /// <summary>
    /// Waits up to 40 one-second steps for the player's line to show ragdoll, and returns only the
    /// last screen.
    /// </summary>
    static string WaitForPlayerDeath(Session play)
    {
        string screen = string.Empty;
        for (int i = 0; i < 40 && !Regex.IsMatch(screen, "^Player .* ragdoll", RegexOptions.Multiline); i++)
        {
            screen = play.Do("wait 1");
        }
        return screen;
    }

    [Fact]
    public void TutorialStepsOnHeldMovesAndThenTheFirstWaveComes()
    {
        string output = new Launch().Run("wait 1;down MoveForward 1500 300;wait 0.3;show;wait 0.3;show;up MoveForward 1500 300;down MoveBack 200 300;wait 0.6;up MoveBack 200 300;wait 2;show");

        // Mid-hold the first hint shows; once the right move is done the left hint shows, and
        // there are still no enemies until both moves are over.
        Assert.Contains("hint move right", Screen(output, 1));
        Assert.Contains("hint move left", Screen(output, 2));
        Assert.DoesNotContain("Enemy (", Screen(output, 2));
        Assert.Contains("hint attack", Screen(output, 3));
        Assert.DoesNotContain("hint move", Screen(output, 3));
        Assert.Contains("Enemy (", Screen(output, 3));
    }

    [Fact]
    public void HoldingTheMoveZonesWalksWithDustAndLettingGoStands()
    {
        string output = new Launch().Run("wait 1;down MoveForward 1500 300;wait 1;show;up MoveForward 1500 300;show;down MoveBack 200 300;wait 0.5;show;up MoveBack 200 300");

        // While the right zone is held the player's x stays at -2.00 but the player walks with
        // dust; letting go switches to idle without dust, and holding left moves the player to
        // -2.65.
        Assert.Contains("Player (-2.00, -3.20, 0.00) walk_forward_1 skin default dust", Screen(output, 1));
        Assert.Contains("Player (-2.00, -3.20, 0.00) idle_1 skin default\n", Screen(output, 2));
        Assert.Contains("Player (-2.65, -3.20, 0.00) walk_back_1 skin default dust", Screen(output, 3));
    }

    [Fact]
    public void AimLaysThePreviewAndTheThrowLandsFadesAndReturnsToItsPool()
    {
        using Session play = new Launch().Play();
        // Pressing Aim and dragging it one pixel starts the aim pose and a 25-dot preview;
        // releasing throws and removes the preview.
        string aiming = play.Do("wait 1;down Aim 607 262;drag Aim 606 262;wait 0.2");
        string thrown = play.Do("up Aim 606 262");
        string landed = play.Do("wait 2.5");
        string faded = play.Do("wait 5.5");

        Assert.Contains("Player (-3.30, -3.20, 0.00) idle_shot_1", aiming);
        Assert.Contains("aim preview 25 dots from (-2.70, -2.00, 0.00)", aiming);
        Assert.Contains("AudioSource: play SpearAttack", thrown);
        Assert.Contains("Player (-3.30, -3.20, 0.00) shot_1", thrown);
        Assert.Matches(@"SpearBullet1 \(-2\.\d\d, -[12]\.\d\d, 0\.00\) flying", thrown);
        Assert.DoesNotContain("aim preview", thrown);
        // After 2.5 s the spear lies with a shadow; 5.5 s later both are gone from the screen.
        Assert.Matches(@"SpearBullet1 \([\d.]+, -[\d.]+, 0\.00\) lying", landed);
        Assert.Contains("effect WeaponShadow", landed);
        Assert.DoesNotContain("SpearBullet1", faded);
        Assert.DoesNotContain("WeaponShadow", faded);
    }

    [Fact]
    public void HeadHitKillsWithTripleDamageScoresThirtyAndTheGraveComesTwoSecondsLater()
    {
        using Session play = new Launch().Play();
        // A head hit at height 1.6 turns the enemy into a ragdoll and scores 30. Two seconds later
        // the enemy is gone, a Rip effect shows, and one diamond is counted.
        string hit = HitFirstEnemy(play, 1.6f);
        string later = play.Do("wait 2");

        Assert.Contains("stuck in HitHead", hit);
        Assert.EndsWith("ragdoll", Last(hit, "Enemy"));
        Assert.Contains("ScoreGroup/TxtScore \"30\"", hit);
        Assert.Matches(@"effect ScoreUp .* 30", hit);
        Assert.Contains("effect HitEffect", hit);
        Assert.Contains("UiPool/VoSo(Clone) image VoSo", hit);
        Assert.Contains("ImgProgress image Progress\n", hit);
        Assert.DoesNotContain("Enemy (", later);
        Assert.Contains("effect Rip", later);
        Assert.Contains("ScoreGroup/TxtDiamond \"1\"", later);
    }

    [Fact]
    public void BodyScoresTwentyOtherPartsTenAndNeitherKills()
    {
        using Session play = new Launch().Play();
        // A flatter throw at 0.85 above the enemy hits the body for 20. A throw at 0.2 then hits a
        // leg for 10 more, giving 30, and the enemy still stands.
        string body = HitFirstEnemy(play, 0.85f, 15);
        (float x, float y) = Session.Where(body, "Enemy");
        string leg = play.Throw(body, x, y + 0.2f, 10) + play.Do("wait 1.2");

        Assert.Contains("stuck in HitBody", body);
        Assert.Contains("ScoreGroup/TxtScore \"20\"", body);
        Assert.Contains("stuck in leg", leg);
        Assert.Contains("ScoreGroup/TxtScore \"30\"", leg);
        Assert.DoesNotContain("ragdoll", leg);
    }

    [Fact]
    public void TheHammerBouncesOffAndTheKnifeSticks()
    {
        using Session hammer = new Launch().With("CurrentSelectWeapon", 2).Play();
        // Weapon index 2 plays the hammer sound and scores without sticking; index 3 throws a
        // knife that sticks in the head.
        string bounced = HitFirstEnemy(hammer, 1.6f);
        using Session knife = new Launch().With("CurrentSelectWeapon", 3).Play();
        string slashed = HitFirstEnemy(knife, 1.6f);

        Assert.Contains("AudioSource: play HammerHit", bounced);
        Assert.Contains("ScoreGroup/TxtScore \"30\"", bounced);
        Assert.DoesNotContain("stuck in", bounced);
        Assert.Contains("AudioSource: play KnifeHit", slashed);
        Assert.Contains("KnifeBullet1", slashed);
        Assert.Contains("stuck in HitHead", slashed);
    }

    [Fact]
    public void TheBowsDoubleArrowsHitAnEnemyHoldingTheSameBowAndALastEnemyThatWaitsStillEndsTheLevel()
    {
        // Edits a copied level file so the first enemy of the first wave is Type 1, Level 4 and
        // waits. This matches the player's own bow at weapon 1, level 4.
        string work = Launch.FolderWithData();
        string level = Path.Combine(work, "data", "Level1.json");
        JsonNode data = JsonNode.Parse(File.ReadAllText(level));
        JsonNode enemy = data["Waves"][0]["Enemies"][0];
        enemy["Type"] = 1;
        enemy["Level"] = 4;
        enemy["IsWait"] = true;
        File.WriteAllText(level, data.ToJsonString());
        using Session play = new Launch().With("CurrentSelectWeapon", 1).With("CurrentWeaponLevel", 4).Play(workingDirectory: work);

        // Waits 15 s here rather than 12; the screen must then list exactly two BowBullet5 arrows,
        // flying or lying, before the player throws.
        string screen = play.Do(Tutorial + ";wait 15");
        (float x, float y) = Session.Where(screen, "Enemy");
        string hit = play.Throw(screen, x, y + 1.6f) + play.Do("wait 1.2");
        string complete = play.Do("wait 3");

        Assert.Equal(2, Regex.Matches(screen, "(?m)^BowBullet5 .* (flying|lying)$").Count);
        Assert.Matches("(?m)^BowBullet5 .* stuck in HitHead$", hit);
        Assert.EndsWith("ragdoll", Last(hit, "Enemy"));
        Assert.Contains("Complete/ButtonNext [button]", complete);
    }

    [Fact]
    public void EnemiesWalkInBackOffAimThrowAndKillThePlayerThenReviveComesThreeSecondsLater()
    {
        using Session play = new Launch().Play();
        // The last enemy line shows the enemy walking in at first and in an idle or shooting state
        // ten seconds later. It walks back after the player moves toward it.
        string walking = play.Do(Tutorial + ";wait 2");
        string standing = play.Do("wait 10");
        string tooClose = play.Do("down MoveForward 1500 300;wait 1.5;up MoveForward 1500 300");
        string dead = WaitForPlayerDeath(play);
        // The revive popup must be absent 2.9 s after death and showing its count of 5 at 3.1 s.
        string before = play.Do("wait 2.9");
        string revive = play.Do("wait 0.2");

        Assert.Contains("walk_forward_1", Last(walking, "Enemy"));
        Assert.Matches(@"^Enemy .* (idle_1|idle_shot_1|shot_1) ", Last(standing, "Enemy"));
        Assert.Contains("walk_back_1", Last(tooClose, "Enemy"));
        Assert.Contains("AudioSource: play PlayerTakeDam", dead);
        Assert.Contains("AudioSource: play PlayerDie", dead);
        Assert.DoesNotContain("Revive/", before);
        Assert.Contains("Revive/TxtCountDown \"5\"", revive);
    }

    [Fact]
    public void WavesFollowTheLastKillAndTheLastWaveCompletesWithRewardsAndAWeaponUnlock()
    {
        var phone = new Launch();
        using Session play = phone.Play();
        // The first level's single kill ends it with fireworks. Three seconds later the completion
        // popup and an interstitial show, and after two more seconds the totals are counted: score
        // 30, one diamond, 30 stones.
        string first = HitFirstEnemy(play, 1.6f) + play.Do("wait 0.3");
        string complete = play.Do("wait 3");
        string counted = play.Do("wait 2");
        // Leaves the first level through ButtonNext, then taps the debug page's ButtonBatTu before
        // fighting through level 2.
        string levelTwo = play.Do("tap ButtonNext;tap ButtonShowDebug;tap ButtonBatTu;tap ButtonHideDebug;wait 8");
        string waveTwo = FightUntil(play, "TextWave \"Wave 2\"");
        string done = FightUntil(play, "PopupNotifyUnlockLevel");
        string equipped = play.Do("tap ButtonEquip");

        Assert.Contains("effect Fireworks", first);
        Assert.Contains("IronSource: interstitial shown", complete);
        Assert.Contains("Complete/ButtonNext [button]", complete);
        Assert.Contains("InforGroup/TxtScore \"30\"", counted);
        Assert.Contains("InforGroup/TxtDiamond \"1\"", counted);
        Assert.Contains("TxtTotalRock \"30\"", counted);
        Assert.Contains("TxtLevel \"Level 2\"", levelTwo);
        Assert.Contains("TextWave \"Wave 1\"", levelTwo);
        Assert.Contains("ScoreGroup/TxtDiamond \"0\"", levelTwo);
        // Before the wave 2 banner, exactly two player deaths or head-shot effects must have
        // appeared in the collected output.
        Assert.Equal(2, Regex.Matches(waveTwo.Substring(0, waveTwo.IndexOf("TextWave \"Wave 2\"")), "AudioSource: play PlayerDie|effect HeadShoot").Count);
        Assert.Contains("PopupNotifyUnlockLevel/TxtContent \"Bow 3 unlocked!\"", done);
        Assert.Contains("Complete/ButtonNext [button]", done);
        Assert.Contains("Equip Done!", equipped);
        // Equipping the unlocked bow saves weapon 1 at level index 2; the third '}'-separated part
        // of DataMode0 must hold an open flag.
        Assert.Equal(1, (int)phone.Prefs["Int"]["CurrentSelectWeapon"]);
        Assert.Equal(2, (int)phone.Prefs["Int"]["CurrentWeaponLevel"]);
        Assert.Contains("\"IsOpen\":true", phone.Prefs["String"]["DataMode0"].ToString().Split('}')[2]);
    }

    [Fact]
    public void PauseStopsTimeAndThePopupsGoToMenuReplayOrTheNextLevel()
    {
        using Session play = new Launch().Play();
        // Pausing sets time scale 0, and the last enemy line stays the same for a second of
        // waiting; resuming sets it back to 1, and the enemy moves again.
        string paused = play.Do(Tutorial + ";wait 2;tap ButtonPause");
        string still = play.Do("wait 1");
        string resumed = play.Do("tap ButtonResume;wait 1");
        // Replay restarts at wave 1 with score 0 and the player idle at -3.30.
        string replayed = play.Do("tap ButtonPause;tap ButtonReplay;wait 0.1");
        string next = play.Do("tap ButtonShowDebug;tap ButtonShowComplete;tap ButtonHideDebug;wait 3;tap ButtonNext;wait 0.1");
        // Forces completion three times through the debug page; after that the level page shows
        // and the game page is gone.
        string last = play.Do("tap ButtonShowDebug;tap ButtonShowComplete;wait 3;tap ButtonNext;tap ButtonShowComplete;tap ButtonHideDebug;wait 3;tap ButtonNext;wait 0.1");
        // Going to the menu from pause clears the player and plays the menu music.
        string menu = play.Do("tap ButtonShowDebug;tap ButtonShowComplete;tap ButtonHideDebug;wait 3;tap ButtonReplay;tap ButtonPause;tap ButtonMenu;wait 0.1");

        Assert.Contains("time scale 0", paused);
        Assert.Contains("Pause/ButtonResume [button]", paused);
        Assert.Equal(Last(paused, "Enemy"), Last(still, "Enemy"));
        Assert.Contains("time scale 1", resumed);
        Assert.DoesNotContain("Pause/", resumed);
        Assert.NotEqual(Last(still, "Enemy"), Last(resumed, "Enemy"));
        Assert.Contains("TextWave \"Wave 1\"", replayed);
        Assert.Contains("ScoreGroup/TxtScore \"0\"", replayed);
        Assert.StartsWith("Player (-3.30, -3.20, 0.00) idle_1", Last(replayed, "Player"));
        Assert.Contains("TxtLevel \"Level 2\"", next);
        Assert.Contains("LevelPage/", last);
        Assert.DoesNotContain("GamePage/", last);
        Assert.Contains("LevelPage/", menu);
        Assert.DoesNotContain("Player (", menu);
        Assert.Contains("music MenuBackgroundSound", menu);
    }

    [Fact]
    public void ReviveCountsDownFromFiveToGameOverOrLetsThePlayerFightOn()
    {
        using Session play = new Launch().Play();
        play.Do(Tutorial);
        WaitForPlayerDeath(play);
        // Counting starts 3.5 s after death; six one-second waits collect the countdown from 5
        // down to 0, and the last screen shows game over.
        string countdown = play.Do("wait 3.5");
        for (int i = 0; i < 6; i++)
        {
            countdown += play.Do("wait 1");
        }
        using Session again = new Launch().Play();
        again.Do(Tutorial);
        WaitForPlayerDeath(again);
        // A second launch takes the revive video: the popup closes, the player stands idle at
        // -3.30, and a spear is seen flying within the next 4 s.
        string revived = again.Do("wait 3.5;tap ButtonRevive;wait 0.5");
        string fighting = string.Concat(Enumerable.Range(0, 8).Select(i => again.Do("wait 0.5")));
        using Session declined = new Launch().Play();
        declined.Do(Tutorial);
        WaitForPlayerDeath(declined);
        // A third launch declines with ButtonNoThanks and gets game over without the revive popup.
        string over = declined.Do("wait 3.5;tap ButtonNoThanks;wait 5");

        string[] counts = Regex.Matches(countdown, "TxtCountDown \"(\\d)\"").Select(m => m.Groups[1].Value).ToArray();
        Assert.Equal(new[] { "5", "4", "3", "2", "1", "0" }, counts);
        Assert.Contains("Gameover/ButtonMenu [button]", countdown.Substring(countdown.LastIndexOf("-- screen --")));
        Assert.Contains("IronSource: rewarded video shown", revived);
        Assert.DoesNotContain("Revive/", revived);
        Assert.Equal("Player (-3.30, -3.20, 0.00) idle_1 skin default", Last(revived, "Player"));
        Assert.Matches("(?m)^SpearBullet1 .* flying$", fighting);
        Assert.Contains("Gameover/ButtonMenu [button]", over);
        Assert.DoesNotContain("Revive/", over);
    }
}

/// <summary>
/// Checks the arrow rotation on its own object in process, with no scene.
/// </summary>
public class ArrowTests : InProcessTest
{
    [Fact]
    public void AnArrowThrownLeftPointsLeftAndStaysUpright()
    {
        var arrow = new GameObject("Arrow");
        arrow.AddComponent<Rigidbody2D>();
        // A velocity pointing left and up must turn the local right axis leftward while keeping
        // the local up axis above the position, so the arrow is not upside down.
        arrow.AddComponent<ArrowBulletRotation>().Fire(new Vector2(-1f, 0.5f));

        Vector3 at = arrow.transform.position;
        Assert.True(arrow.transform.TransformPoint(Vector3.right).x < at.x);
        Assert.True(arrow.transform.TransformPoint(Vector3.up).y > at.y);
    }
}
