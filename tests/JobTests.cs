/*
 * Each test starts from a blank engine: the constructor sends console output to a log, destroys
 * every object including kept ones, registers the scenes, and runs two frames so the menu is built
 * and its scripts have started. Tests then drive frames through Scenes and the Start and Walk
 * helpers, find objects by name, and check PlayerMove fields and the logged "play", "stop" and
 * "scene" lines. Engine and Time are static, and Clear resets neither Time.time nor the frame
 * count, so tests share one clock and cannot run in parallel.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.KeyCode;

// The stand-in's frame loop is one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each job of the game, through the example's scenes and typed keys.
public class JobTests
{
    readonly StringWriter log = new StringWriter();

    public JobTests()
    {
        // Every test gets its own writer, so Count and the log checks see only lines printed since
        // this test began.
        Console.SetOut(log);
        Engine.Clear();
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Scenes.Run(0.1f);
    }

    static PlayerMove Player => GameObject.Find("Player").GetComponent<PlayerMove>();
    static GameManager Gm => GameObject.Find("GameManager").GetComponent<GameManager>();
    static SpriteRenderer Sprite(Component c) => c.gameObject.GetComponent<SpriteRenderer>();
    static SpriteRenderer Sprite(string name) => GameObject.Find(name).GetComponent<SpriteRenderer>();
    static Vector3Int Cell => Player.ground.WorldToCell(Player.transform.position);
    static string[] Buttons() => new[] { 1, 2, 3 }.Select(n => GameObject.Find("Level" + n).GetComponent<Image>().sprite.name).ToArray();
    /// <summary>
    /// The text is a regular expression; the patterns used here have no special characters, so it
    /// counts plain occurrences.
    /// </summary>
    int Count(string text) => Regex.Matches(log.ToString(), text).Count;

    // Opens the level from the menu and starts play with Space after the intro has shown.
    static void Start(int level)
    {
        // Raises MaxLevel so the level's button is unlocked, never lowering a value a test has
        // set.
        Gm.MaxLevel = Math.Max(Gm.MaxLevel, level);
        Scenes.Click("Level" + level);
        Scenes.Run(0.5f);
        Scenes.Run(Scenes.Step, Space);
    }

    // One step for each key, each taken to its end.
    static void Walk(params KeyCode[] keys)
    {
        foreach (KeyCode key in keys)
        {
            Scenes.Run(Scenes.Step, key);
            // 0.3 s of frames with no key outlasts the 0.2 s timeToMove that Scenes.Level gives
            // the player.
            Scenes.Run(0.3f);
        }
    }

    [Fact]
    public void Menu_shows_unlocked_levels_good_and_locked_ones_bad()
    {
        Assert.Equal(new[] { "Good", "Bad", "Bad" }, Buttons());
    }

    [Fact]
    public void Unlocked_button_loads_its_map()
    {
        Scenes.Click("Level1");
        Assert.Equal("Map1", Engine.Scene);
    }

    [Fact]
    public void Locked_level_loads_neither_by_button_nor_by_key()
    {
        Scenes.Click("Level2");
        Scenes.Run(0.1f, Alpha3, Keypad2);
        Assert.Equal("Menu", Engine.Scene);
    }

    [Fact]
    public void Keypad_key_loads_an_unlocked_level()
    {
        Scenes.Run(Scenes.Step, Keypad1);
        Assert.Equal("Map1", Engine.Scene);
    }

    [Fact]
    public void Progress_survives_scene_loads()
    {
        GameManager first = Gm;
        first.MaxLevel = 2;
        Scenes.Click("Level1");
        Scenes.Click("Back");
        Assert.Same(first, Gm);
        Assert.Equal(new[] { "Good", "Good", "Bad" }, Buttons());
        Scenes.Run(Scenes.Step, Alpha2);
        Assert.Equal("Map2", Engine.Scene);
    }

    [Fact]
    public void Second_manager_in_a_reloaded_menu_destroys_itself()
    {
        Scenes.Click("Level1");
        Scenes.Click("Back");
        GameManager copy = new GameObject("GameManager").AddComponent<GameManager>();
        Scenes.Run(Scenes.Step);
        // The overloaded == makes a destroyed object equal to null; Assert.Null would see the
        // object itself and fail.
        Assert.True(copy == null);
    }

    [Fact]
    public void Play_starts_after_the_intro_time()
    {
        Scenes.Click("Level1");
        Assert.True(Player.Intro.activeSelf);
        Assert.False(Player.ButtonDisplay.activeSelf);
        // 3.1 s passes the 3-second IntroTime set in Scenes.Level.
        Scenes.Run(3.1f);
        Assert.False(Player.Intro.activeSelf);
        Assert.True(Player.ButtonDisplay.activeSelf);
        Assert.Equal("Item1", Player.GoalItem.sprite.name);
        Assert.Equal("W", Player.Up.text);
        Assert.Contains("play AudioMusic", log.ToString());
    }

    [Fact]
    public void Space_starts_play_at_once()
    {
        Start(1);
        Assert.False(Player.Intro.activeSelf);
        Assert.True(Player.ButtonDisplay.activeSelf);
        Assert.Equal("Item1", Player.GoalItem.sprite.name);
    }

    [Fact]
    public void Player_moves_one_cell_a_step_and_faces_the_way()
    {
        Start(1);
        Walk(D);
        // Map1's player starts at (1, 4): string row 1 of six becomes y = 6 - 1 - 1, and one D
        // step gives (2, 4).
        Assert.Equal(new Vector3Int(2, 4, 0), Cell);
        Assert.Equal("LeftEmpty", Sprite(Player).sprite.name);
        Assert.True(Sprite(Player).flipX);
    }

    [Fact]
    public void Wall_blocks_the_player_and_plays_a_mage_clip()
    {
        Start(1);
        Walk(W);
        // (1, 5) is the top wall row, so W leaves the player where it was.
        Assert.Equal(new Vector3Int(1, 4, 0), Cell);
        Assert.Contains("play Mage", log.ToString());
    }

    [Fact]
    public void Key_code_changes_after_a_warning_and_the_labels_change_colour()
    {
        Start(2);
        // Counting from Start, the checks fall at 3.1, 8.3 and 10.3 seconds, against the
        // timeToShowCode 3, timeToWarn 2 and timeToSwitch 10 that Scenes.Level sets.
        Scenes.Run(3.1f);
        Assert.False(Player.ButtonDisplay.activeSelf);
        Scenes.Run(5.2f);
        Assert.True(Player.EscalationMark.activeSelf);
        Scenes.Run(2f);
        Assert.False(Player.EscalationMark.activeSelf);
        Assert.True(Player.ButtonDisplay.activeSelf);
        Assert.NotEqual("W A S D", string.Join(" ", Player.Up.text, Player.Left.text, Player.Down.text, Player.Right.text));
        Assert.True(Player.Up.color.g < 0.2f && Player.Down.color.r < 0.1f);
    }

    [Fact]
    public void Brewing_the_recipe_wins_and_unlocks_the_next_level()
    {
        Start(1);
        // D D D reaches Item1 at (4, 4); A A A and S S bring the player back to the cauldron at
        // (1, 2); then S picks up Item2 at (1, 1) and W returns to the cauldron.
        Walk(D, D, D);
        Assert.Contains("play Picksup", log.ToString());
        Assert.Equal("LeftHold", Sprite(Player).sprite.name);
        Walk(A, A, A, S, S);
        Assert.Contains("play Drops", log.ToString());
        Assert.Equal("Item2", Player.GoalItem.sprite.name);
        Walk(S, W);
        Assert.True(Player.WinB.activeSelf);
        Assert.Contains("play Wins", log.ToString());
        Assert.Contains("stop AudioMusic", log.ToString());
        Scenes.Run(4.2f);
        Assert.Equal("Menu", Engine.Scene);
        Assert.Equal(2, Gm.MaxLevel);
        Assert.Equal("Good", Buttons()[1]);
    }

    [Fact]
    public void Winning_an_earlier_level_again_does_not_lower_MaxLevel()
    {
        Gm.MaxLevel = 3;
        Start(1);
        Walk(D, D, D, A, A, A, S, S, S, W);
        Scenes.Run(4.2f);
        Assert.Equal("Menu", Engine.Scene);
        Assert.Equal(3, Gm.MaxLevel);
    }

    [Fact]
    public void Time_running_out_blows_up_the_cauldron_and_reloads_the_level()
    {
        Start(1);
        // Scenes.Level gives one Collect value of 20 per recipe item; the checks fall at 10 and
        // 20.1 seconds.
        Scenes.Run(10f);
        Assert.InRange(Player.TimeLeft.fillAmount, 0.45f, 0.55f);
        Scenes.Run(10.1f);
        Assert.Equal("DeadSprite", Sprite(Player.Bogracs).sprite.name);
        Assert.True(Player.LooseCB.activeSelf && Player.PukeImage.activeSelf);
        Scenes.Run(2.1f);
        Assert.True(Player.LoosePB.activeSelf);
        Scenes.Run(2.1f);
        // One "scene Map1" line comes from the first build and one from the reload.
        Assert.Equal(2, Count("scene Map1"));
    }

    [Fact]
    public void Death_key_loses_and_reloads_the_level()
    {
        Start(3);
        Assert.Equal("D", Player.Death1.text);
        Scenes.Run(Scenes.Step, D);
        Assert.True(Player.PukeImage.activeSelf && Player.LoosePB.activeSelf);
        Assert.Contains("play Pukes", log.ToString());
        Scenes.Run(4.2f);
        Assert.Equal(2, Count("scene Map3"));
    }

    [Fact]
    public void Items_react_to_touch()
    {
        Start(1);
        Walk(D, D, D);
        Assert.False(Sprite("Item1").enabled);
        Scenes.Run(2f);
        Assert.True(Sprite("Item1").enabled);
        // From Item1 at (4, 4), S S reaches the death tile 'x' at (4, 2); the later D D D reaches
        // the 'g' tile at (7, 2).
        Walk(S, S);
        Assert.Contains("play Itemx", log.ToString());
        Assert.True(GameObject.Find("BlowUp") != null);
        // The BlowUp copy's animation events fire at 0.5 s and 1 s, calling CallBack and then
        // EndOfThis.
        Scenes.Run(0.5f);
        Assert.Equal("DeadSprite", Sprite("Itemx").sprite.name);
        Assert.True(Sprite("Itemx").flipX);
        Scenes.Run(0.5f);
        Assert.True(GameObject.Find("BlowUp") == null);
        Walk(D, D, D);
        Assert.Contains("play Itemg", log.ToString());
    }

    [Fact]
    public void Death_tile_blows_up_only_once()
    {
        Start(1);
        // W leaves the death tile and S steps back on; the fresh overlap is a new trigger meeting,
        // yet only one blow-up sound is expected.
        Walk(D, D, D, S, S, W, S);
        Assert.Equal(1, Count("play Itemx"));
    }

    [Fact]
    public void Ambient_sound_plays_and_the_bubbles_stop_when_the_level_ends()
    {
        Gm.MaxLevel = 3;
        Scenes.Click("Level3");
        Assert.Contains("play Bubbles", log.ToString());
        BackGround sound = GameObject.Find("Bubble").GetComponent<BackGround>();
        sound.BubMin = sound.BubMax = 0.5f;
        Assert.DoesNotContain("play Creepy", log.ToString());
        // 9.1 s runs past the CreMax of 9 that Scenes.Level gives the sound.
        Scenes.Run(9.1f);
        Assert.Contains("play Creepy", log.ToString());
        // D is level 3's death key, so the level ends here, and in the 3.9 s after it no further
        // bubble may play.
        Scenes.Run(Scenes.Step, D);
        int bubbles = Count("play Bubbles");
        Scenes.Run(3.9f);
        Assert.Equal(bubbles, Count("play Bubbles"));
    }

    [Fact]
    public void Back_button_returns_to_the_menu()
    {
        Scenes.Click("Level1");
        Scenes.Click("Back");
        Assert.Equal("Menu", Engine.Scene);
    }
}
