/*
 * Plays the game through the same Game helpers as the console program and checks what a player
 * would see and what is saved: the menu's buttons, the music box, new boards, turns with fires,
 * trapping, escape, the king's walk, and some script methods called directly. The constructor
 * gives each test an empty prefs file, a fixed seed and a captured console, then leaves the menu
 * started; Board carries on to a started board. Time moves only through Game.Run, Game.Press and
 * Engine.Step, so the timed checks count 1/60 s steps.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test starts the game as the program does, with prefs of its own and a fixed seed.
public class GameTests
{
    /// <summary>
    /// Collects all output, so a played sound appears as ♪ and its clip name.
    /// </summary>
    readonly StringWriter heard = new();

    public GameTests()
    {
        // A new empty temp file reads as no keys, so no test sees another's tallies or sound
        // setting.
        PlayerPrefs.file = Path.GetTempFileName();
        UnityEngine.Random.InitState(5);
        Console.SetOut(heard);
        // Start resets the static Engine, dropping whatever the previous test left behind.
        Game.Start();
    }

    static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>
    /// Screen drops height, so a raised object is tapped at the point above its x and z.
    /// </summary>
    static void Tap(GameObject thing) => Game.Press(Game.Screen(thing.transform.position));

    // From the menu to a board whose scripts have started.
    static scr_deadSoul Board()
    {
        // Waits past the first second, before which the start button does nothing.
        Game.Run(1.1f);
        Tap(Find("spr_menu5"));
        // The board is built at the end of the tap's step; this step runs its Awake and Start.
        Engine.Step(Game.Frame);
        return Find("obj_deadSoul").GetComponent<scr_deadSoul>();
    }

    /// <summary>
    /// Searches Engine.objects rather than GameObject.Find, so inactive tiles are found too; height
    /// is compared, so it takes board points.
    /// </summary>
    static GameObject TileAt(Vector3 at) =>
        Engine.objects.First(o => o.name.StartsWith("obj_platform") && Vector3.Distance(o.transform.position, at) < 0.1f);

    // The board under the soul's six sensors.
    static Vector3[] Around(scr_deadSoul soul) => new[] { soul.l, soul.r, soul.tl, soul.tr, soul.bl, soul.br }.Select(s => s.transform.position).ToArray();

    // A fire left from an earlier turn.
    static void Burn(scr_deadSoul soul, Vector3 at)
    {
        // Renaming the copy from obj_fire(Clone) lets Find and Mark treat it as a game fire.
        UnityEngine.Object.Instantiate(soul.GM.GetComponent<scr_gameMaster>().obj_fire, at, Quaternion.identity).name = "obj_fire";
        TileAt(at).SetActive(false);
    }

    static string Demi(scr_deadSoul soul) => soul.GM.GetComponent<scr_gameMaster>().demi.GetComponent<Animation>().playing;

    [Fact]
    public void StartButtonWorksAfterTheFirstSecond()
    {
        // A tap at about 0.53 s of game time leaves the menu; one at about 1.15 s changes scene
        // within its own step.
        Game.Run(0.5f);
        Tap(Find("spr_menu5"));
        Game.Run(0.1f);
        Assert.Equal("scn_menu", Engine.scene);
        Game.Run(0.5f);
        Tap(Find("spr_menu5"));
        Assert.Equal("scn_game", Engine.scene);
    }

    [Fact]
    public void SoundSwitchTurnsTheMusicOffAndOnAtMostEveryHalfSecond()
    {
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Assert.Contains("♪ snd_intro", heard.ToString());
        Game.Run(1.1f);
        void Switch(int sound)
        {
            Tap(Find("obj_sound"));
            Engine.Step(Game.Frame);
            Assert.Equal(sound, PlayerPrefs.GetInt("sound"));
            Assert.Equal(sound == 1, Find("obj_musicBox").GetComponent<AudioSource>().enabled);
            Assert.Equal(sound == 1 ? "spr_on" : "spr_off", Find("obj_sound").GetComponent<SpriteRenderer>().sprite.name);
        }
        // The second tap, about 0.33 s after the first, is ignored; the third, about 0.67 s after
        // it, turns sound back on.
        Switch(0);
        Game.Run(0.3f);
        Switch(0);
        Game.Run(0.3f);
        Switch(1);
    }

    [Fact]
    public void MusicStartsAfterHalfASecondAndLivesOnThroughTheGame()
    {
        var box = Find("obj_musicBox");
        // Silent at about 0.48 s of game time, playing by about 0.58 s.
        Game.Run(0.45f);
        Assert.False(box.GetComponent<AudioSource>().isPlaying);
        Game.Run(0.1f);
        Assert.True(box.GetComponent<AudioSource>().isPlaying);
        Assert.Contains("♪ snd_music", heard.ToString());
        var soul = Board();
        soul.RestartLevel();
        Engine.Step(Game.Frame);
        Assert.NotSame(soul.gameObject, Find("obj_deadSoul"));
        Assert.Same(box, Find("obj_musicBox"));
    }

    [Fact]
    public void NewBoardLosesSomeTilesAndShowsTheSavedTallies()
    {
        PlayerPrefs.SetInt("soulsTrapped", 4);
        var soul = Board();
        var gone = 0;
        // Ten boards of 81 tiles give 810; 2 in 15 of them is 108, and the range allows 83 to 133.
        for (var board = 0; board < 10; board++)
        {
            Engine.Step(Game.Frame);
            gone += Engine.objects.Count(o => o.name.StartsWith("obj_platform") && !o.activeSelf);
            soul.RestartLevel();
            Engine.Step(Game.Frame);
            Engine.Step(Game.Frame);
            soul = Find("obj_deadSoul").GetComponent<scr_deadSoul>();
        }
        Assert.InRange(gone, 810 * 2 / 15 - 25, 810 * 2 / 15 + 25);
        // 4 comes from the pref set above; 0 because the escape key was never written.
        Assert.Equal("4", soul.textT.GetComponent<Text>().text);
        Assert.Equal("0", soul.textE.GetComponent<Text>().text);
    }

    [Fact]
    public void TapSetsAFireAndTheSoulHopsToAFreeNeighbour()
    {
        var soul = Board();
        Game.Run(0.6f);
        var master = soul.GM.GetComponent<scr_gameMaster>();
        var from = soul.transform.position;
        var tile = Around(soul).Select(TileAt).First(t => t.activeSelf);
        Tap(tile);
        var fire = Find("obj_fire");
        Assert.Equal(tile.transform.position, fire.transform.position);
        Assert.False(tile.activeSelf);
        Assert.False(master.ableToTap);
        // This tap adds no fire while taps are closed, as the single fire below proves; the wait
        // is capped at 10 s so a stuck soul fails rather than hangs.
        Tap(Around(soul).Select(TileAt).First(t => t.activeSelf));
        while (Vector3.Distance(from, soul.transform.position) < 0.5f && Time.time < 10)
            Engine.Step(Game.Frame);
        // One tile, 1 unit to two decimals, onto a tile still present.
        Assert.Equal(1, Vector3.Distance(from, soul.transform.position), 2);
        Assert.True(TileAt(soul.transform.position - new Vector3(0, 0.75f, 0)).activeSelf);
        Assert.False(master.ableToTap);
        // Taps reopen within 0.21 s of the hop; tapping the fire or a missing tile then adds no
        // fire.
        Game.Run(0.21f);
        Assert.True(master.ableToTap);
        Tap(fire);
        Tap(Engine.objects.First(o => o.name.StartsWith("obj_platform") && !o.activeSelf && o != tile));
        Assert.Single(Engine.objects, o => o.name == "obj_fire");
        Assert.True(master.ableToTap);
    }

    [Fact]
    public void SixFiresTrapTheSoulForDemisFeast()
    {
        var soul = Board();
        Game.Run(0.6f);
        var around = Around(soul);
        foreach (var at in around.Skip(1))
            Burn(soul, at);
        // Made active in case the board lost it, since the tap must land on a present tile to add
        // the sixth fire.
        TileAt(around[0]).SetActive(true);
        Tap(TileAt(around[0]));
        // From the tap: burnt and won by 0.3 s, feast with the trapped tally saved and shown by
        // 1.1 s, blood by 1.6 s, and a new board keeping the tally by 4.6 s.
        Game.Run(0.3f);
        Assert.Equal("spr_burnt", soul.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("won", Demi(soul));
        Game.Run(0.8f);
        Assert.Equal("feast", Demi(soul));
        Assert.Equal(1, PlayerPrefs.GetInt("soulsTrapped"));
        Assert.Equal("1", soul.textT.GetComponent<Text>().text);
        Game.Run(0.5f);
        Assert.NotNull(Find("obj_blood(Clone)"));
        Game.Run(3);
        Assert.NotSame(soul.gameObject, Find("obj_deadSoul"));
        Assert.Equal("1", Find("textT").GetComponent<Text>().text);
    }

    [Fact]
    public void SoulEscapesFromTheEdgeOrBoxedInBesideAGap()
    {
        var soul = Board();
        Game.Run(0.6f);
        // Standing on a ring tile makes the soul escape within 0.1 s.
        soul.transform.position = Find("obj_platformOutSide").transform.position + new Vector3(0, 0.75f, 0);
        Game.Run(0.1f);
        Assert.Equal("lost", Demi(soul));
        var light = Find("obj_light(Clone)").transform.position;
        var far = Vector3.Distance(soul.transform.position, light);
        Game.Run(1.5f);
        Assert.Equal("shakeHead", Demi(soul));
        // The soul moves toward the light, and the escape is saved under soulsExcaped and shown.
        Assert.True(Vector3.Distance(soul.transform.position, light) < far);
        Assert.Equal(1, PlayerPrefs.GetInt("soulsExcaped"));
        Assert.Equal("1", soul.textE.GetComponent<Text>().text);
        Game.Run(1.5f);
        soul = Find("obj_deadSoul").GetComponent<scr_deadSoul>();
        Game.Run(0.6f);
        var around = Around(soul);
        // Four neighbours hold fire, the first is a gap and the second takes the tapped fire, so
        // the soul, boxed in beside the gap, escapes.
        foreach (var at in around.Skip(2))
            Burn(soul, at);
        TileAt(around[0]).SetActive(false);
        TileAt(around[1]).SetActive(true);
        Tap(TileAt(around[1]));
        Game.Run(0.3f);
        Assert.Equal("lost", Demi(soul));
        Assert.Equal(2, PlayerPrefs.GetInt("soulsExcaped"));
    }

    [Fact]
    public void KingWalksBetweenHisBoundsAndTurnsAtEachEnd()
    {
        Board();
        var king = Find("obj_king").GetComponent<scr_king>();
        var walked = new List<float>();
        // 800 steps are about 13.3 s; at speed 1.5 each 8-unit leg takes about 5.3 s, so the king
        // reaches both ends.
        for (var step = 0; step < 800; step++)
        {
            var was = king.transform.position.x;
            Engine.Step(Game.Frame);
            walked.Add(king.transform.position.x);
            // flip holds exactly when the king moved toward smaller x; eulerAngles.x is then 0,
            // otherwise 180.
            Assert.Equal(king.flip, king.transform.position.x < was);
            Assert.Equal(king.flip ? 0 : 180, king.transform.eulerAngles.x);
        }
        Assert.InRange(walked.Min(), king.startPos - 0.05f, king.startPos + 0.05f);
        Assert.InRange(walked.Max(), king.endPos - 0.05f, king.endPos + 0.05f);
    }

    [Fact]
    public void SensorFlagsFollowWhatLiesUnderThemAndClearCheckClearsBoth()
    {
        var soul = Board();
        Game.Run(0.6f);
        var left = soul.l.transform.position;
        // A present tile sets left after one step; ClearCheck drops it at once, without a step.
        TileAt(left).SetActive(true);
        Engine.Step(Game.Frame);
        Assert.True(soul.left);
        soul.l.GetComponent<scr_checkPlace>().ClearCheck();
        Assert.False(soul.left);
        // A fire there sets fireLeft instead of left.
        Burn(soul, left);
        Engine.Step(Game.Frame);
        Assert.False(soul.left);
        Assert.True(soul.fireLeft);
        soul.l.GetComponent<scr_checkPlace>().ClearCheck();
        Assert.False(soul.fireLeft);
    }

    [Fact]
    public void ChangeDemiLeavesAnOutcomesClipAlone()
    {
        var soul = Board();
        var master = soul.GM.GetComponent<scr_gameMaster>();
        // won stays while the soul feasts or can't move; idle returns only when neither holds.
        master.demi.GetComponent<Animation>().CrossFade("won");
        soul.feasting = true;
        master.ChangeDemi();
        Assert.Equal("won", Demi(soul));
        (soul.feasting, soul.cantMove) = (false, true);
        master.ChangeDemi();
        Assert.Equal("won", Demi(soul));
        soul.cantMove = false;
        master.ChangeDemi();
        Assert.Equal("idle", Demi(soul));
    }

    [Fact]
    public void ChangeroiniActsOnlyWhenTheSettingDiffers()
    {
        var box = Find("obj_musicBox").GetComponent<scr_musicBox>();
        var icon = Find("obj_sound").GetComponent<SpriteRenderer>();
        // A null sprite shows whether Changeroini acted: with sound at 1 it does nothing, after
        // the pref turns 0 it shows spr_off and disables the source, and a repeat call changes
        // nothing.
        icon.sprite = null;
        box.Changeroini();
        Assert.Null(icon.sprite);
        PlayerPrefs.SetInt("sound", 0);
        box.Changeroini();
        Assert.Equal("spr_off", icon.sprite.name);
        Assert.False(box.GetComponent<AudioSource>().enabled);
        icon.sprite = null;
        box.Changeroini();
        Assert.Null(icon.sprite);
    }
}
