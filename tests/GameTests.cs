/*
 * Drives the game through the Engine and Commands helpers by clicking named buttons, pressing and
 * releasing at world points and running frames, then checks grid cells, HUD text, saved
 * PlayerPrefs and printed API lines. Every test starts from the reset the constructor performs.
 * The tests share static state: Engine's object list, PlayerPrefs, AudioListener and
 * ManagerController.Instance, so parallel runs are turned off. Play jumps straight to a level.
 * Shoot and ShootAt wrap one aimed shot plus the time it needs to land, and Find, Active and Count
 * read state back for the asserts.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job played through the scenes that the start builds, then the rules the jobs rest on.
/// Level 1: row 0 holds a pair of colour 0 with a chain of 1..4 hanging below it, and a lone 5
/// at column 10.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Collects everything written to Console, so asserts can search it for the "API:" and
    /// "OpenURL:" lines the game prints.
    /// </summary>
    readonly StringWriter _log = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test.
    /// </summary>
    public GameTests()
    {
        // Destroys every object from the previous test so Find and Active cannot match leftovers.
        foreach (GameObject go in Engine.All())
        {
            UnityEngine.Object.DestroyImmediate(go);
        }
        // Clears saved stars, scores, level choice and power-up counts, so each of these is zero
        // or absent unless the test sets it.
        PlayerPrefs.DeleteAll();
        // A fixed seed makes the queued colours the same on every run.
        UnityEngine.Random.InitState(8);
        AudioListener.pause = false;
        // BtnExit only sets this flag, so it must be cleared before the next test.
        Commands.Quit = false;
        Console.SetOut(_log);
        // Builds the opening scene; the first test clicks BtnPlay from here and reaches
        // SelectLevel.
        Commands.Start();
    }

    /// <summary>
    /// Read fresh on every use, because a replay replaces the controller (tests assert NotSame),
    /// and a cached reference would point at the old one.
    /// </summary>
    static ManagerController Mc
    {
        get { return ManagerController.Instance; }
    }

    /// <summary>
    /// The command text doubles as the assert message, so a failure names the command that returned
    /// false.
    /// </summary>
    static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.True(Commands.Do(command), command);
        }
    }

    /// <summary>
    /// Also matches inactive objects, which lets tests check that a panel is hidden; First throws
    /// when no object has the name.
    /// </summary>
    static GameObject Find(string name)
    {
        return Engine.All().First(g => g.name == name);
    }

    /// <summary>
    /// Pooled effects are deactivated when they go back, so only active ones count here.
    /// </summary>
    static GameObject[] Active(string name)
    {
        return Engine.All().Where(g => g.activeInHierarchy && g.name == name).ToArray();
    }

    static string SpriteOf(GameObject go)
    {
        return go.GetComponent<Image>().sprite.name;
    }

    static string TextOf(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    /// <summary>
    /// Skips the home and level-select screens by setting the saved level and loading GamePlay
    /// directly, then advances one frame.
    /// </summary>
    static void Play(int level)
    {
        PlayerPrefs.SetInt("LevelGame", level);
        Engine.LoadScene("GamePlay");
        Engine.Frame();
    }

    /// <summary>
    /// Waits out a fast ceiling, loads a colour when one is given, shoots at the point and lets
    /// the ball land and the next one slide in.
    /// </summary>
    static void Shoot(Func<Vector3> target, int colour = -1, float dx = 0f)
    {
        // While the ceiling falls fast (SpeedFallingDown.y is -2, not -0.1), ball positions keep
        // moving, so up to 300 frames pass before aiming.
        for (int i = 0; i < 300 && Mc.SpeedFallingDown.y < -1f; i++)
        {
            Engine.Frame();
        }
        // The default of -1 leaves the queued colour as it is.
        if (colour >= 0)
        {
            Mc._firstBall.SetId(colour, 0, 0);
        }
        // The target is a delegate so the position is read after the wait, not when the call was
        // written.
        Vector3 p = target();
        // dx shifts the aim sideways to choose which side of a ball the shot meets; the
        // special-ball test uses ±0.25.
        Engine.Press(p.x + dx, p.y);
        Engine.Release();
        // One second covers the flight, the landing and the slide of the next ball, and later
        // asserts in the tests rely on this.
        Engine.Run(1f);
    }

    static void ShootAt(int row, int col, int colour = -1, float dx = 0f)
    {
        Shoot(() => Mc.Balls[row, col].transform.position, colour, dx);
    }

    /// <summary>
    /// Counts the non-null grid cells; zero means the board is clear.
    /// </summary>
    static int Count
    {
        get { return Mc.Balls.Cast<BallScript>().Count(b => b != null); }
    }

    [Fact]
    public void Home_screen_buttons_and_eyes()
    {
        Assert.Contains("API: banner asked for", _log.ToString());
        Do("click BtnSound2", "click BtnMusic");
        Assert.True(AudioListener.pause);
        Assert.Equal(0f, AudioListener.volume);
        Assert.False(ManagerSound.Ins.GetComponent<AudioSource>().enabled);
        Do("click BtnPlay");
        Assert.Equal("SelectLevel", Engine.sceneName);
        Do("click BtnBack");
        // After the trip to SelectLevel and back, both buttons still show their off sprites.
        Assert.Equal("SoundOff", SpriteOf(Find("BtnSound2")));
        Assert.Equal("MusicOff", SpriteOf(Find("BtnMusic")));
        Do("click BtnSound2", "click BtnMusic");
        Assert.False(AudioListener.pause);
        Assert.True(ManagerSound.Ins.GetComponent<AudioSource>().enabled);
        Assert.Equal("MusicOn", SpriteOf(Find("BtnMusic")));
        Do("click BtnShare");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.puzzlegame", _log.ToString());
        // At 3.1 s Eye2 shows in place of Eye1, and half a second later they swap back.
        Do("wait 3.1");
        Assert.True(Find("Eye2").activeSelf && !Find("Eye1").activeSelf);
        Do("wait 0.5");
        Assert.True(Find("Eye1").activeSelf && !Find("Eye2").activeSelf);
        Do("click BtnExit");
        Assert.True(Commands.Quit);
    }

    [Fact]
    public void Level_select_lists_open_levels_and_opens_the_popup_and_wheel()
    {
        // Star1 of 2 lights the first two of Level1's three star children. Star2 set to 0 makes
        // Level2 appear in the list.
        PlayerPrefs.SetInt("Star1", 2);
        PlayerPrefs.SetInt("Star2", 0);
        Do("click BtnPlay");
        Assert.Contains("Level1 Level2\n", Commands.Screen());
        Assert.Equal(new[] { "starOn", "starOn", "starOff" }, new[] { 1, 2, 3 }.Select(i => SpriteOf(Find("Level1").transform.GetChild(i).gameObject)));
        Do("click Level1");
        Assert.Equal(1, PlayerPrefs.GetInt("LevelGame"));
        Assert.Equal("1", TextOf("PopupLevel"));
        Assert.Equal("starOn", SpriteOf(Find("PopupStar2")));
        Do("click BtnExit");
        Assert.False(Find("Popup").activeSelf);
        // BtnSpin opens the wheel and BtnWheelExit closes it; BtnPre also shows it.
        Do("click BtnSpin", "click BtnWheelExit");
        Assert.False(Find("MagicWheel").activeSelf);
        Do("click BtnPre");
        Assert.True(Find("MagicWheel").activeSelf);
        Do("click Level2", "click BtnGo");
        Assert.Equal("GamePlay", Engine.sceneName);
        Assert.Equal("2", TextOf("TextLevelGame"));
    }

    [Fact]
    public void Start_fills_the_grid_from_the_map()
    {
        PlayerPrefs.SetInt("Score1", 700);
        Do("click BtnPlay", "click Level1", "click BtnGo");
        Assert.Contains("API: banner hidden", _log.ToString());
        // Cast over a 2D array walks row by row, so the order is row 0 (the pair, then the lone 5
        // at column 10) followed by the chain in rows 1 to 4.
        Assert.Equal(new[] { 0, 0, 5, 1, 2, 3, 4 }, Mc.Balls.Cast<BallScript>().Where(b => b != null).Select(b => b.ID));
        Assert.Equal("10", TextOf("CountFire"));
        Assert.Equal("700", TextOf("TxtHiScore"));
        Assert.Equal("1", TextOf("TextLevelGame"));
        Assert.Contains(Mc._firstBall.ID, new[] { 0, 1, 2, 3, 4, 5 });
        Assert.Contains(Mc._secondBall.ID, new[] { 0, 1, 2, 3, 4, 5 });
    }

    [Fact]
    public void A_shot_bounces_off_the_wall_and_lands_beside_what_it_meets()
    {
        Play(1);
        Engine.Run(1f);
        // A press at x -3.3 sets the aim to 41 degrees. The shot first travels left, and after 0.3
        // s it is moving right, off the left wall.
        Engine.Press(-3.3f, 0f);
        Assert.Equal(41f, Mc.DirectObj.eulerAngles.z, 0);
        BallScript shot = Mc._firstBall;
        BallScript next = Mc._secondBall;
        Engine.Release();
        Rigidbody2D body = shot.GetComponent<Rigidbody2D>();
        Assert.True(body.velocity.x < 0f);
        Engine.Run(0.3f);
        Assert.True(body.velocity.x > 0f);
        Engine.Run(0.7f);
        // Once landed the ball is kinematic and sits in the grid at its own ROW and COLL. The
        // second ball has become first and stands at DirectObj2's x.
        Assert.True(body.isKinematic);
        Assert.Same(shot, Mc.Balls[shot.ROW, shot.COLL]);
        Assert.Same(next, Mc._firstBall);
        Assert.Equal(Mc.DirectObj2.position.x, next.transform.position.x, 2);
        Assert.Equal("9", TextOf("CountFire"));
    }

    [Fact]
    public void Popping_a_group_drops_what_hung_from_it_and_rerolls_the_queue()
    {
        Play(1);
        // The second ball starts as colour 2, so the later asserts show the queue was rerolled
        // rather than shifted.
        Mc._secondBall.SetId(2, 0, 0);
        ShootAt(0, 0, 0);
        // Adding colour 0 to the pair gives three of a colour: 150, the same as the three 5s score
        // in the odd-row test. The chain of four hung from them falls as four Down objects,
        // leaving only the 5.
        Assert.Equal(150, Mc.ScoreGame);
        Assert.True(ManagerSound.Ins.SoundBallBreak.isPlaying);
        Assert.Equal(1, Count);
        Assert.Equal(4, Engine.All().Count(g => g.name == "Down" && g.activeInHierarchy));
        // With only colour 5 left on the board, both queued balls become 5.
        Assert.Equal(5, Mc._firstBall.ID);
        Assert.Equal(5, Mc._secondBall.ID);
    }

    [Fact]
    public void Falling_balls_score_in_the_jars_and_are_recycled()
    {
        Play(1);
        ShootAt(0, 0, 0);
        int[] values = { 300, 200, 100, 200, 300 };
        var seen = new System.Collections.Generic.HashSet<GameObject>();
        for (int i = 0; i < 150; i++)
        {
            Engine.Frame();
            foreach (GameObject text in Active("TextBonus").Where(seen.Add))
            {
                // Jars sit 1.36 apart around x 0: x -2.72 gives jar 0, x 0 gives jar 2 and x 2.72
                // gives jar 4, which are worth 300, 100 and 300.
                int jar = (int)Math.Round((text.transform.position.x + 2.72f) / 1.36f);
                Assert.Equal("+" + values[jar], text.GetComponent<Text>().text);
                // The jar's first child turns on when a ball scores there.
                Assert.True(Find("Jar" + (jar + 1)).transform.GetChild(0).gameObject.activeSelf);
            }
        }
        Assert.NotEmpty(seen);
        Assert.Empty(Active("Down"));
        // Four dropped balls at 100 to 300 each add 400 to 1200 on top of the 150. Every jar value
        // is a multiple of 100, so the total still ends in 50.
        Assert.InRange(Mc.ScoreGame - 150, 400, 1200);
        Assert.Equal(50, Mc.ScoreGame % 100);
    }

    [Fact]
    public void The_ceiling_falls_fast_then_slowly_stops_at_the_limit_and_the_line_ends_the_round()
    {
        Play(2);
        float y = Mc.May.position.y;
        Engine.Run(0.2f);
        // After 0.2 s the ceiling moves at -2, after 1 s at -0.1, and by then it has come down 0.7
        // to 0.9.
        Assert.Equal(-2f, Mc.SpeedFallingDown.y);
        Engine.Run(0.8f);
        Assert.Equal(-0.1f, Mc.SpeedFallingDown.y);
        Assert.InRange(Mc.May.position.y, y - 0.9f, y - 0.7f);
        // On level 2 the ceiling has stopped after 30 more seconds, IsMoveDown2 is false, and the
        // round is still on.
        Engine.Run(30f);
        Assert.False(Mc.IsMoveDown2);
        y = Mc.May.position.y;
        Engine.Run(1f);
        Assert.Equal(y, Mc.May.position.y);
        Assert.False(Find("GameOver").activeSelf);

        // On level 41 the ceiling reaches the line within 45 s and the game ends.
        Play(41);
        Engine.Run(45f);
        Assert.True(Find("GameOver").activeSelf);
    }

    [Fact]
    public void No_shots_left_shows_game_over_whose_buttons_wait_for_the_panel()
    {
        Play(1);
        // With one shot left, a shot at an empty spot uses it up and brings GameOver with score 0.
        Mc.NumberCountFire = 1;
        Shoot(() => new Vector3(1.5f, 5f));
        Assert.True(Find("GameOver").activeSelf);
        Assert.Equal("0", TextOf("GameOverScore"));
        Assert.Equal("1", TextOf("GameOverLevel"));
        Assert.True(ManagerSound.Ins.SoundGameOver.isPlaying);
        Assert.Contains("API: full-screen ad asked for", _log.ToString());
        ManagerController old = Mc;
        // A click before the panel's 2.4 s wait does nothing and keeps the same controller; after
        // the wait, Replay builds a new one.
        Do("click BtnGameOver_RePlay");
        Assert.Same(old, Mc);
        Do("wait 2.4", "click BtnGameOver_RePlay");
        Assert.NotSame(old, Mc);
        Assert.False(Find("GameOver").activeSelf);
    }

    [Fact]
    public void Clearing_the_board_sends_out_bonus_balls_saves_stars_and_shows_the_win()
    {
        Play(1);
        ShootAt(0, 0, 0);
        // After the first shot only 5s remain in the queue: the first shot here lands beside the
        // lone 5 and the second makes three, clearing the board.
        ShootAt(0, 10);
        ShootAt(0, 10);
        Assert.Equal(0, Count);
        Engine.Run(1f);
        Assert.Equal(7, Active("Down").Length);
        Engine.Run(4f);
        Assert.True(Find("Win").activeSelf);
        Assert.True(ManagerSound.Ins.SoundWin.isPlaying);
        Assert.Equal(3, PlayerPrefs.GetInt("Star1"));
        // The default of -1 tells apart a level 2 left unopened from one opened with zero stars.
        Assert.Equal(0, PlayerPrefs.GetInt("Star2", -1));
        Assert.All(new[] { "WinStar1", "WinStar2", "WinStar3" }, n => Assert.Equal("WinStarOn", SpriteOf(Find(n))));
        Assert.Equal(Mc.ScoreGame.ToString(), TextOf("WinScore"));
        Assert.Equal("1", TextOf("WinLevel"));
        Do("wait 2.4", "click BtnWin_Next");
        Assert.Equal("2", TextOf("TextLevelGame"));
    }

    [Fact]
    public void Power_ups_spend_a_saved_count_and_clear_a_column_neighbours_a_row_or_take_a_colour()
    {
        foreach (string key in new[] { "ValueSet", "ValueLua", "ValueNhieuMau", "ValueBoom", "ValueBua" })
        {
            PlayerPrefs.SetInt(key, 1);
        }
        Play(2);
        // Clicking a power-up spends its saved count at once. The fire ball shot at row 2, column
        // 4 empties rows 0 to 3 of that column.
        Do("click BonusBallLua");
        Assert.Equal(0, PlayerPrefs.GetInt("ValueLua"));
        ShootAt(2, 4);
        Assert.All(Enumerable.Range(0, 4), r => Assert.Null(Mc.Balls[r, 4]));
        // The bomb clears the hit cell's neighbours but leaves column 9 of the same row.
        Do("click BonusBallBoom");
        ShootAt(2, 8);
        Assert.All(new[] { Mc.Balls[2, 7], Mc.Balls[2, 8], Mc.Balls[3, 7] }, Assert.Null);
        Assert.NotNull(Mc.Balls[2, 9]);
        Do("click BonusBongNhieuMau");
        ShootAt(2, 1);
        Assert.Null(Mc.Balls[2, 0]);
        Do("click Bua");
        // The hammer removes a ball on press alone and clears IsBua before the release.
        Vector3 p = Mc.Balls[1, 10].transform.position;
        Engine.Press(p.x, p.y);
        Assert.Null(Mc.Balls[1, 10]);
        Assert.False(Mc.IsBua);
        Engine.Release();

        Play(1);
        Do("click BonusSet");
        // On level 1 this shot empties the board, spends ValueSet and shows twelve ThunderLine
        // objects that are gone within 0.3 s.
        Shoot(() => new Vector3(0.5f, 5.5f));
        Assert.Equal(0, Count);
        Assert.Equal(0, PlayerPrefs.GetInt("ValueSet"));
        Assert.Equal(12, Active("ThunderLine").Length);
        Engine.Run(0.3f);
        Assert.Empty(Active("ThunderLine"));
    }

    [Fact]
    public void Special_balls_vanish_or_break_after_their_landings()
    {
        Play(21);
        ShootAt(1, 5, 0, -0.25f);
        ShootAt(1, 5, 1, 0.25f);
        Assert.Null(Mc.Balls[1, 6]);
        Assert.NotNull(Mc.Balls[1, 5]);
        ShootAt(1, 5, 4, -0.25f);
        Assert.Null(Mc.Balls[1, 5]);
        ShootAt(1, 9, 4);
        Assert.Null(Mc.Balls[1, 9]);
        // The reference is kept because a vanished ball leaves the grid; it is deactivated, not
        // destroyed.
        GameObject ghost = Mc.Balls[1, 1].gameObject;
        ShootAt(1, 1, 4);
        Assert.False(ghost.activeSelf);
    }

    [Fact]
    public void Pause_stops_aiming_and_the_ceiling_until_resumed()
    {
        Play(1);
        Engine.Run(1f);
        Do("click btnPause");
        Assert.True(Find("PauseGame").activeSelf);
        Assert.Contains("API: full-screen ad with close button asked for", _log.ToString());
        float y = Mc.May.position.y;
        // While paused, a press and release neither turns the aim nor lets the ceiling move.
        Engine.Press(2f, 2f);
        Engine.Release();
        Assert.Equal(0f, Mc.DirectObj.eulerAngles.z);
        Assert.Equal(y, Mc.May.position.y);
        // Resume also ignores clicks until the 2.4 s wait has passed.
        Do("click btnPause_Resume");
        Assert.True(Find("PauseGame").activeSelf);
        Do("wait 2.4", "click btnPause_Resume");
        Assert.False(Find("PauseGame").activeSelf);
        Shoot(() => new Vector3(2f, 2f));
        Assert.Equal("9", TextOf("CountFire"));
        ManagerController old = Mc;
        Do("click btnPause", "wait 2.4", "click btnPause_Replay");
        Assert.NotSame(old, Mc);
        Do("click btnPause", "wait 2.4", "click btnPause_Home");
        Assert.Equal("Home", Engine.sceneName);
    }

    [Fact]
    public void The_hud_follows_score_shots_and_stars()
    {
        Play(1);
        ShootAt(0, 0, 0);
        Engine.Run(3f);
        Assert.Equal(Mc.ScoreGame.ToString(), TextOf("TxtScore"));
        Assert.Equal(Mc.ScoreGame.ToString(), TextOf("TxtHiScore"));
        Assert.Equal("9", TextOf("CountFire"));
        // The star base is 10 a shot and 10 a ball, seven times over: (100 + 70) * 7.
        float ratio = Mc.ScoreGame / 1190f;
        Assert.Equal(Math.Min(1f, ratio), Find("StarBar").transform.localScale.x, 3);
        // For example, a score of 550 gives a ratio of 0.46, so one star is lit; 0.8 would light
        // two.
        int lit = ratio < 0.35f ? 0 : ratio < 0.75f ? 1 : ratio < 0.85f ? 2 : 3;
        Assert.Equal(lit, new[] { "BarStar1", "BarStar2", "BarStar3" }.Count(n => SpriteOf(Find(n)) == "starOn"));
    }

    [Fact]
    public void A_beaten_high_score_is_saved_for_the_level()
    {
        Play(1);
        ShootAt(0, 0, 0);
        Engine.Run(3f);
        Assert.Equal(Mc.ScoreGame, PlayerPrefs.GetInt("Score1"));
    }

    [Fact]
    public void Swap_exchanges_the_queued_colours()
    {
        Play(1);
        // Swap exchanges only the two colours; the ball objects stay in their slots.
        Mc._firstBall.SetId(1, 0, 0);
        Mc._secondBall.SetId(4, 0, 0);
        Do("click BtnSwap");
        Assert.Equal(4, Mc._firstBall.ID);
        Assert.Equal(1, Mc._secondBall.ID);
    }

    [Fact]
    public void Effects_appear_where_spawned_and_go_back()
    {
        Play(1);
        Engine.Run(1f);
        Mc._firstBall.SetId(0, 0, 0);
        Vector2 p = Mc.Balls[0, 0].transform.position;
        Engine.Press(p.x, p.y);
        Engine.Release();
        for (int i = 0; i < 50 && Active("Normal").Length == 0; i++)
        {
            Engine.Frame();
        }
        // A pop shows three Normal effects, one near the struck ball, and all go back within 0.6
        // s. A bonus text lasts under 1.1 s and the jar effects are gone 3 s later.
        Assert.Equal(3, Active("Normal").Length);
        Assert.Contains(Active("Normal"), n => ((Vector2)n.transform.position - p).magnitude < 0.2f);
        Engine.Run(0.6f);
        Assert.Empty(Active("Normal"));
        for (int i = 0; i < 200 && Active("TextBonus").Length == 0; i++)
        {
            Engine.Frame();
        }
        GameObject text = Active("TextBonus")[0];
        Engine.Run(1.1f);
        Assert.False(text.activeSelf);
        Engine.Run(3f);
        Assert.Empty(Active("EffectJar"));
    }

    [Fact]
    public void Three_of_a_colour_pop_and_two_do_not_across_odd_and_even_rows()
    {
        Play(1);
        // A 5 shot at the lone 5 in row 0 settles at row 1, column 9. Two of a colour score
        // nothing, and a third 5 pops all three across the two rows.
        ShootAt(0, 10, 5);
        Assert.Equal(5, Mc.Balls[1, 9].ID);
        Assert.Equal(0, Mc.ScoreGame);
        ShootAt(1, 9, 5);
        Assert.Null(Mc.Balls[0, 10]);
        Assert.Equal(150, Mc.ScoreGame);
    }

    [Fact]
    public void The_landing_cell_follows_the_contact_angle_at_both_edges()
    {
        Play(1);
        // A shot at the left edge ball lands directly below it, at row 1, column 0.
        ShootAt(0, 0, 3);
        Assert.Equal(3, Mc.Balls[1, 0].ID);
        // Off the right wall just below the ball, so it meets column 10 from below right.
        Shoot(() => new Vector3(3.3f, (Mc.Balls[0, 10].transform.position.y + 3.2f) * 3.3f / 3.11f - 3.8f), 2);
        Assert.Equal(2, Mc.Balls[1, 10].ID);

        // Balls that hung in odd rows come back from the pool and land on the top edge, then one
        // lands below them: each keeps its row's parity and sits at its cell.
        Play(1);
        ShootAt(0, 0, 0);
        Engine.Run(3f);
        foreach (float x in new[] { -1.5f, -0.9f, -0.3f, 0.3f, 0.9f })
        {
            Shoot(() => new Vector3(x, 6f));
        }
        Shoot(() => new Vector3(1.5f, 6f), 2);
        Assert.All(Mc.Balls.Cast<BallScript>().Where(b => b != null), b =>
        {
            Assert.Equal(b.ROW % 2 == 1, b.IsOddRow);
            // Odd rows sit half a ball to the right, so column 3 in an odd row lies 3.5 ball
            // widths from InitPos.x.
            Assert.Equal(Mc.InitPos.x + (b.COLL + (b.IsOddRow ? 0.5f : 0f)) * Mc.BallWidth, b.transform.position.x, 2);
        });
    }

    [Fact]
    public void Win_stars_follow_the_score_ratio_are_never_lowered_and_open_the_next_level()
    {
        PlayerPrefs.SetInt("Star1", 3);
        Play(1);
        ShootAt(0, 0, 0);
        Engine.Run(3f);
        // With the score forced low, the win shows one lit star and WinStar2's off sprite, yet the
        // saved 3 stars stay. Level 2 is still opened with 0.
        Mc.ScoreGame = 100;
        Mc.NumberCountFire = 2;
        ShootAt(0, 10);
        ShootAt(0, 10);
        Engine.Run(1f);
        Assert.Equal("WinStarOn", SpriteOf(Find("WinStar1")));
        Assert.Equal("WinStar2", SpriteOf(Find("WinStar2")));
        Assert.Equal(3, PlayerPrefs.GetInt("Star1"));
        Assert.Equal(0, PlayerPrefs.GetInt("Star2", -1));
        // With the saved level at 44, Next goes to Home instead of another level.
        PlayerPrefs.SetInt("LevelGame", 44);
        Do("wait 2.4", "click BtnWin_Next");
        Assert.Equal("Home", Engine.sceneName);
    }

    [Fact]
    public void A_high_score_that_is_not_beaten_stays()
    {
        PlayerPrefs.SetInt("Score1", 100000);
        Play(1);
        ShootAt(0, 0, 0);
        Engine.Run(3f);
        Assert.Equal(100000, PlayerPrefs.GetInt("Score1"));
        Assert.Equal("100000", TextOf("TxtHiScore"));
    }

    [Fact]
    public void Empty_power_ups_do_nothing_and_the_hammer_spares_the_queue()
    {
        PlayerPrefs.SetInt("ValueBua", 1);
        Play(2);
        int id = Mc._firstBall.ID;
        // All four counts are zero after the reset, so the clicks leave the queued ball and
        // IsBonus as they are.
        Do("click BonusSet", "click BonusBallLua", "click BonusBongNhieuMau", "click BonusBallBoom");
        Assert.Equal(id, Mc._firstBall.ID);
        Assert.False(Mc.IsBonus);
        Do("click Bua");
        foreach (BallScript queued in new[] { Mc._firstBall, Mc._secondBall })
        {
            // As a queued ball taken back from the pool, it can be tapped.
            queued.GetComponent<CircleCollider2D>().enabled = true;
            Engine.Press(queued.transform.position.x, queued.transform.position.y);
            Engine.Release();
            // Tapping a queued ball with the hammer leaves it active, and the hammer stays armed.
            Assert.True(queued.gameObject.activeSelf);
        }
        Assert.True(Mc.IsBua);
    }

    [Fact]
    public void No_second_shot_until_the_next_ball_has_slid_in()
    {
        Play(1);
        Engine.Run(1f);
        Vector3 p = Mc.Balls[1, 4].transform.position;
        Engine.Press(p.x, p.y);
        Engine.Release();
        // 0.42 s after the shot IsMoving is already false, yet a press still fires nothing until
        // the next ball has slid in; 0.1 s later a shot goes off.
        Engine.Run(0.42f);
        Assert.False(Mc.IsMoving);
        Engine.Press(2f, 2f);
        Engine.Release();
        Assert.Equal(9, Mc.NumberCountFire);
        Engine.Run(0.1f);
        Engine.Press(2f, 2f);
        Engine.Release();
        Assert.Equal(8, Mc.NumberCountFire);
    }
}
