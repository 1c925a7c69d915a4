/*
 * These xUnit tests drive the game through its real scenes and its frame loop. Every step is a
 * call to Engine.Frame, Host.Run or Host.Command. The constructor resets the engine's global state
 * before each test. The helpers load a scene or set up a round, and each one advances frames so
 * the scripts' reactions land before the asserts. Console output is captured in a writer, so side
 * effects such as ads, opened links and quitting are checked as logged text.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>What the game does, each through the program's own scenes and frame loop. The engine's
/// state is global, as in Unity, so these run one at a time, each from cleared PlayerPrefs.</summary>
public class GameTests
{
    /// <summary>
    /// Receives all console output once the constructor redirects it, so tests can assert on logged
    /// commands such as showAd, OpenURL and GetAdFlag.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test.
    /// </summary>
    public GameTests()
    {
        Scenes.Register();
        Input.mouseHeld = false;
        // Destroy is deferred in Unity, so the frame below lets the removal of leftover
        // takeScreenShot objects finish before a test loads anything.
        foreach (var shot in Object.FindObjectsOfType<takeScreenShot>()) Object.Destroy(shot.gameObject);
        Engine.Frame();
        // The tutorial test depends on a first-run state and the screenshot test on a counter
        // starting at 0, so saved preferences are wiped.
        PlayerPrefs.DeleteAll();
        // The sound test turns this static off, and it would otherwise carry into later tests.
        sound.canPlayMusic = true;
        // Redirected last, so output from the reset steps above stays out of the log.
        Console.SetOut(log);
    }

    /// <summary>
    /// The single frame after loading lets the new scene's objects start before anything is
    /// asserted.
    /// </summary>
    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>
    /// Looked up on every access, so after a reload these return the new scene's objects rather
    /// than stale ones.
    /// </summary>
    static PlayerController Player => Object.FindObjectOfType<PlayerController>();
    static InGameUI UI => Object.FindObjectOfType<InGameUI>();

    /// <summary>
    /// Sets the follower count and then runs half a second. By the spawn test's counts, that is
    /// enough time for the up to six followers used here to appear.
    /// </summary>
    static GameManager Game(int followers)
    {
        Load("Game");
        GameManager._instance.NumOfShip = followers;
        Host.Run(0.5f);
        return GameManager._instance;
    }

    /// <summary>
    /// Leaves a sliver of time on the clock, so the next frame's countdown ends the round.
    /// </summary>
    static void TimeOut()
    {
        UI.CurrentTime = 0.01f;
        Engine.Frame();
    }

    /// <summary>
    /// Teleports the follower onto the leader, and one frame is enough for the contact to be
    /// handled.
    /// </summary>
    static void Put(Follower follower, Component leader)
    {
        follower.transform.position = leader.transform.position;
        Engine.Frame();
    }

    [Fact]
    public void MainMenu_shows_the_menu_and_Play_loads_the_game()
    {
        Load("MainMenu");
        Engine.Frame();
        var menu = Object.FindObjectOfType<MainMenu>();
        Assert.True(menu.Menu.activeSelf);
        Assert.False(menu.Loading.activeSelf);
        Assert.Contains("showAd 1", log.ToString());
        // A click command names an object and a handler on it; this one is expected to open a
        // link.
        Host.Command("click Canvas Pr");
        Assert.Contains("OpenURL https://games-studio.example", log.ToString());
        menu.PlayButton();
        Assert.True(menu.Loading.activeSelf);
        Engine.Frame();
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Followers_spawn_one_a_frame_near_a_spawn_point()
    {
        Load("Game");
        var manager = GameManager._instance;
        manager.NumOfShip = 5;
        Engine.Frame();
        // Exactly one follower exists after the first frame. After another 0.1 s there are four,
        // and the count stops at the requested five.
        Assert.Single(manager.followersobj);
        Host.Run(0.1f);
        Assert.Equal(4, manager.followersobj.Count);
        Host.Run(1);
        Assert.Equal(5, manager.followersobj.Count);
        // The manager's first four children serve as spawn points, and each follower must land
        // within 10 units of one on both x and z.
        var points = Enumerable.Range(0, 4).Select(i => manager.transform.GetChild(i).position).ToList();
        Assert.All(manager.followersobj, f => Assert.Contains(points, p =>
            Math.Abs(f.transform.position.x - p.x) <= 10 && Math.Abs(f.transform.position.z - p.z) <= 10));
    }

    [Fact]
    public void A_drag_sets_the_heading_and_the_player_keeps_going()
    {
        Load("Game");
        Host.Command("down 100 100");
        Host.Command("move 200 100");
        Host.Command("up");
        Host.Run(1);
        // A 100-pixel drag to the right maps to heading along +x with no z change, and the player
        // keeps moving after release, covering 8 to 9 units in one second.
        Assert.InRange(Player.transform.position.x, 8, 9);
        Assert.Equal(0, Player.transform.position.z);
    }

    [Fact]
    public void A_free_follower_touched_joins_the_player()
    {
        var follower = Game(1).followersobj[0];
        Put(follower, Player);
        Assert.Equal(1, Player.Followercount);
        Assert.Equal("Follow", follower.name);
        Assert.Same(Player.FollowerPosition[0], follower.Target);
        Assert.True(follower.Heart.activeSelf);
        // Joining renames the follower, points it at the first slot, shows its heart and gives it
        // the player's material.
        Assert.Same(Player.transform.GetChild(0).GetComponent<MeshRenderer>().material, follower.thisMeshrenderer.material);
    }

    [Fact]
    public void The_player_steals_from_a_smaller_rival_and_removes_it()
    {
        var manager = Game(3);
        var rival = manager.aicharacter[0];
        // The player gets two followers and the rival one. The player's touch then takes the
        // rival's only follower, so 2 > 1 means a steal, leaving the rival at 0, hidden and
        // counted as a kill.
        Put(manager.followersobj[0], Player);
        Put(manager.followersobj[1], Player);
        Put(manager.followersobj[2], rival);
        Assert.Equal(1, rival.Followercount);
        Put(manager.followersobj[2], Player);
        Assert.Equal(3, Player.Followercount);
        Assert.Equal(0, rival.Followercount);
        Assert.False(rival.gameObject.activeSelf);
        Assert.Equal(1, Player.kills);
        // Only one heart instance is expected after the steal.
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Heart(Clone)");
    }

    [Fact]
    public void A_rival_aims_at_the_nearest_follower_and_chases_the_player_above_100()
    {
        var follower = Game(1).followersobj[0];
        var rival = GameManager._instance.aicharacter[0];
        Host.Run(2);
        // After two seconds the rival targets the lone follower. In the next second it closes 5 to
        // 6.5 units on it.
        Assert.Same(follower.transform, rival.aimtarget);
        float before = Vector3.Distance(rival.transform.position, follower.transform.position);
        Host.Run(1);
        Assert.InRange(Vector3.Distance(rival.transform.position, follower.transform.position), before - 6.5f, before - 5);
        // Above 100 followers the rival switches to chasing the player. Deactivating the player
        // must then not cause any exception to be logged.
        rival.Followercount = 101;
        Engine.Frame();
        Assert.Same(Player.transform, rival.aimtarget);
        Player.gameObject.SetActive(false);
        Host.Run(1);
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void A_rival_recruits_and_steals_from_a_smaller_rival()
    {
        var manager = Game(4);
        AICharacter a = manager.aicharacter[0], b = manager.aicharacter[1];
        Put(manager.followersobj[0], a);
        // Followers of a rival take a different name than followers of the player and record the
        // rival as their leader.
        Assert.Equal("Follows", manager.followersobj[0].name);
        Assert.Same(a.gameObject, manager.followersobj[0].leaderobj);
        Put(manager.followersobj[1], a);
        Put(manager.followersobj[2], b);
        // Here a has 2 and b has 1, so a takes b's follower: a reaches 3, b is hidden and a's kill
        // count rises. The player with 1 then loses its follower to a as well.
        Put(manager.followersobj[2], a);
        Assert.Equal(3, a.Followercount);
        Assert.Same(a.gameObject, manager.followersobj[2].leaderobj);
        Assert.False(b.gameObject.activeSelf);
        Assert.Equal(1, a.aikill);
        Put(manager.followersobj[3], Player);
        Put(manager.followersobj[3], a);
        Assert.Equal(4, a.Followercount);
        Assert.Same(a.gameObject, manager.followersobj[3].leaderobj);
        Assert.False(manager.playercontrol.gameObject.activeSelf);
    }

    [Fact]
    public void A_follower_walks_to_its_slot_faces_as_its_leader_and_jumps_every_3_s()
    {
        var follower = Game(1).followersobj[0];
        Host.Command("down 0 0");
        Host.Command("move 10 0");
        // The drag set before the touch keeps the player moving while the follower closes on its
        // slot.
        Put(follower, Player);
        var before = follower.transform.position;
        Engine.Frame();
        // A follower moves 1/3 unit per frame, checked to four decimals, and copies its leader's
        // rotation.
        Assert.Equal(1 / 3f, Vector3.Distance(before, follower.transform.position), 4);
        Assert.Equal(Player.transform.rotation, follower.transform.rotation);
        Host.Run(6);
        // Six seconds give exactly two jump triggers on the follower's animator.
        Assert.Equal(new[] { "jump", "jump" }, follower.transform.GetChild(0).GetComponent<Animator>().triggers);
    }

    [Fact]
    public void The_HUD_shows_clock_count_kills_and_the_top_three()
    {
        var manager = Game(1);
        Put(manager.followersobj[0], Player);
        Host.Run(1);
        Assert.Equal("时间:88", UI.TimeText.text);
        Assert.Equal("跟随者:1", UI.followercoun.text);
        Assert.Equal("消除:0", UI.PlayerKills.text);
        // Board entries read count-name, largest first.
        Assert.Equal("1-Player", UI.First.text);
        Assert.Equal("0-AiCharacter1", UI.Second.text);
    }

    [Fact]
    public void At_time_out_all_stop_and_the_results_show()
    {
        var manager = Game(2);
        Put(manager.followersobj[0], Player);
        // With the player at 1 follower and the rival at 0, the timeout shows the win text. It
        // also logs an ad and removes every follower.
        TimeOut();
        Assert.True(manager.finish);
        Assert.True(UI.DefeatUI.activeSelf);
        Assert.False(UI.HUDUi.activeSelf);
        Assert.True(UI.WinText.activeSelf);
        Assert.False(UI.DefeatText.activeSelf);
        Assert.Equal("排行1", UI.PlayerRanks.text);
        Assert.Equal("消除0", UI.PlayerKills.text);
        Assert.Contains("showAd 4", log.ToString());
        Assert.Empty(Object.FindObjectsOfType<Follower>());
        // A fresh round with the player deactivated must end in defeat.
        Game(1).playercontrol.gameObject.SetActive(false);
        TimeOut();
        Assert.True(UI.DefeatUI.activeSelf);
        Assert.False(UI.WinText.activeSelf);
    }

    [Fact]
    public void Restart_reloads_the_game_and_Home_the_menu()
    {
        Load("Game");
        var before = GameManager._instance;
        Host.Command("click Canvas Restart");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        // Restart builds a new GameManager rather than reusing the old one.
        Assert.NotSame(before, GameManager._instance);
        Assert.Contains("showAd 5", log.ToString());
        Host.Command("click Canvas Home");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void The_sound_toggle_flips_the_icons_and_the_music()
    {
        Load("MainMenu");
        Engine.Frame();
        var toggle = Object.FindObjectOfType<sound>();
        var music = Object.FindObjectOfType<AudioSource>();
        // Music starts playing, and the icon that is active flips with each click.
        Assert.True(toggle.mute.activeSelf && music.isPlaying);
        Host.Command("click Sound click");
        Assert.True(toggle.playIng.activeSelf);
        Assert.False(toggle.mute.activeSelf || music.isPlaying);
        Host.Command("click Sound click");
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void The_camera_and_the_indicators_follow_their_leaders()
    {
        Load("Game");
        Host.Command("down 0 0");
        Host.Command("move 0 10");
        Host.Run(1);
        var camera = Object.FindObjectOfType<camFollower>();
        // The camera sits exactly at the player's position plus its offset, and each spawner
        // indicator sits on its target.
        Assert.Equal(Player.transform.position + camera.positionOffset, camera.transform.position);
        Assert.All(Object.FindObjectsOfType<spawner>(), s => Assert.Equal(s.target.position, s.transform.position));
    }

    [Fact]
    public void The_tutorial_shows_on_the_first_run_only_and_Escape_quits()
    {
        Load("Game");
        Engine.Frame();
        var tutorial = Object.FindObjectOfType<exitGame>().ga;
        Assert.True(tutorial.activeSelf);
        Assert.Contains("showAd 2", log.ToString());
        Host.Run(3.1f);
        Assert.False(tutorial.activeSelf);
        Assert.Contains("showAd 3", log.ToString());
        Host.Command("key Escape");
        Assert.Contains("ExitGame", log.ToString());

        // PlayerPrefs keep their values within the test, so the second load counts as a repeat
        // run. The log is cleared so only that load's output is checked.
        log.GetStringBuilder().Clear();
        Load("Game");
        Engine.Frame();
        Assert.False(Object.FindObjectOfType<exitGame>().ga.activeSelf);
        Assert.DoesNotContain("showAd 2", log.ToString());
        Assert.Contains("showAd 3", log.ToString());
    }

    [Fact]
    public void Screenshots_on_G_and_every_5_s_with_a_kept_counter()
    {
        // Old screenshots are removed, so the existence checks only see files from this run.
        foreach (var file in Directory.GetFiles(".", "ScreenShot-*.png")) File.Delete(file);
        Load("MainMenu");
        Host.Command("key G");
        Assert.True(File.Exists("ScreenShot-640X1136-0.png"));
        Load("Game");
        Host.Run(10.1f);
        // The G key writes shot 0. Ten seconds in the game add shots at 5 and 10 s, and the saved
        // counter becomes 3.
        Assert.True(File.Exists("ScreenShot-640X1136-2.png"));
        Assert.Contains("number=3", File.ReadAllText("PlayerPrefs.txt"));
    }

    [Fact]
    public void Ad_panels_hide_themselves_and_open_their_links()
    {
        Load("MainMenu");
        var page = MenuAdPage.instance;
        Assert.False(page.gameObject.activeSelf);
        page.gameObject.SetActive(true);
        Host.Command("click AdPage Close");
        Assert.False(page.gameObject.activeSelf);
        Host.Command("click AdPage Openad");
        Assert.True(SDK.GetAdFlag(7));
        Assert.Contains("GetAdFlag 7", log.ToString());
        Load("Game");
        Assert.False(GameObject.Find("Icon").activeSelf);
        Host.Command("click Icon OnButtonClick");
        // Two links are opened in total, one from the menu panel's Openad and one from the in-game
        // icon.
        Assert.Equal(2, log.ToString().Split("OpenURL").Length - 1);
    }

    // The rules these rest on.

    [Theory]
    [InlineData(0, 2, 2, 72)]
    [InlineData(100, 4, 3.5f, 70)]
    [InlineData(300, 6, 5, 68)]
    [InlineData(600, 8, 6, 66)]
    public void Follower_tiers_set_radius_indicator_and_bounds(int followers, float radius, float scale, float bound)
    {
        // Each tier sets the capsule radius, the indicator scale and a square bound. A player
        // placed at (500, 0, -500) is clamped to (bound, 0, -bound); for example, 100 followers
        // give bound 70.
        Load("Game");
        Engine.Frame();
        Player.Followercount = followers;
        Player.transform.position = new Vector3(500, 0, -500);
        Host.Run(3);
        Assert.Equal(new Vector3(bound, 0, -bound), Player.transform.position);
        Assert.Equal(scale, Player.IndicatorArea.transform.localScale.x);
        Assert.Equal(radius, Player.GetComponent<CapsuleCollider>().radius, 2);
    }

    [Fact]
    public void At_960_or_more_the_last_tier_stays()
    {
        Load("Game");
        Engine.Frame();
        // Passing through the 600 tier first gives the indicator its scale of 6. At 960 that scale
        // stays and the position is no longer clamped.
        Player.Followercount = 600;
        Engine.Frame();
        Player.Followercount = 960;
        Player.transform.position = new Vector3(500, 0, -500);
        Host.Run(1);
        Assert.Equal(500, Player.transform.position.x);
        Assert.Equal(6, Player.IndicatorArea.transform.localScale.x);
    }

    [Fact]
    public void A_steal_needs_a_strictly_larger_crowd_and_takes_a_follower_once()
    {
        var manager = Game(6);
        var rival = manager.aicharacter[0];
        var f = manager.followersobj;
        // Moving f[3] far away ends its contact, so the next Put counts as a fresh touch.
        void Part() { f[3].transform.position = new Vector3(200, 0, 200); Engine.Frame(); }
        Put(f[0], Player);
        Put(f[3], rival);
        // At 1 vs 1 nothing is taken. Later, at 3 vs 2, the player takes f[3] and reaches 4. A
        // second touch of a follower the player already owns changes nothing, and the rival stays
        // active with f[4].
        Put(f[3], Player);
        Assert.Equal(1, Player.Followercount);
        Assert.Equal(1, rival.Followercount);
        Put(f[1], Player);
        Put(f[2], Player);
        Put(f[4], rival);
        Part();
        Put(f[3], Player);
        Assert.Equal(4, Player.Followercount);
        Assert.Equal(1, rival.Followercount);
        Part();
        Put(f[3], Player);
        Assert.Equal(4, Player.Followercount);
        Assert.Equal(1, rival.Followercount);
        Assert.True(rival.gameObject.activeSelf);
    }

    [Fact]
    public void A_tie_at_the_time_out_counts_against_the_player()
    {
        var manager = Game(1);
        Put(manager.followersobj[0], Player);
        // Equal counts at the timeout show the defeat text.
        manager.aicharacter[0].Followercount = 1;
        TimeOut();
        Assert.True(UI.DefeatText.activeSelf);
        Assert.False(UI.WinText.activeSelf);
    }

    [Fact]
    public void The_board_is_sorted_largest_first()
    {
        var manager = Game(1);
        manager.aicharacter[0].Followercount = 5;
        manager.aicharacter[1].Followercount = 9;
        Engine.Frame();
        // The frame lets the new counts settle, sorts is called directly, and the next frame shows
        // the reordered board.
        manager.sorts();
        Engine.Frame();
        Assert.Equal("9-AiCharacter2", UI.First.text);
        Assert.Equal("5-AiCharacter1", UI.Second.text);
    }
}
