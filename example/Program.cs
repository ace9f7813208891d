// The host's part, done in the real game by Unity's player and its scene files: it builds the menu
// and the board in code, steps the frames, reads typed commands and prints what a player would see.
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Length of one engine step in seconds, so 60 steps make a second of game time.
    /// </summary>
    public const float Frame = 1 / 60f;

    // Both scenes' cameras look down from here, 100 screen pixels a unit.
    static readonly Vector3 Lens = new(-4, 60, 0);

    /// <summary>
    /// Can be called again, as each test does: Engine.Reset drops any earlier objects, pending
    /// calls and clock before the menu is built.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        // Scene builders are keyed by the names that LoadLevel takes; Engine.Step runs the
        // matching one after removing every object not kept.
        Engine.scenes["scn_menu"] = Menu;
        Engine.scenes["scn_game"] = Board;
        Application.LoadLevel("scn_menu");
        // The menu is built at the end of the first step, and its scripts start in the second.
        Engine.Step(Frame);
        Engine.Step(Frame);
    }

    public static void Run(float seconds)
    {
        // The end is set half a frame early so float drift can neither add nor drop a step:
        // Run(0.5) from time 0 takes exactly 30 steps, since after the 30th the time, 0.5, is past
        // the end of about 0.4917.
        for (var end = Time.time + seconds - Frame / 2; Time.time < end;)
            Engine.Step(Frame);
    }

    // The screen point is pressed for one step.
    public static void Press(Vector3 screen)
    {
        // Scripts that poll GetMouseButton(0) see the press in this step only; clearing the flag
        // afterwards keeps the next step from reading a second tap.
        Input.mousePosition = screen;
        Input.mouseButton0 = true;
        Engine.Step(Frame);
        Input.mouseButton0 = false;
    }

    /// <summary>
    /// Inverts Camera.ScreenPointToRay for a camera at Lens with 100 pixels a unit, dropping
    /// height: the centre tile, world (0, 0, 3.464), is at screen (400, 346.4).
    /// </summary>
    public static Vector3 Screen(Vector3 world) => new((world.x - Lens.x) * 100, (world.z - Lens.z) * 100, 0);

    // Rows run along z; odd rows sit half a tile to the right, so each tile has six neighbours 1 apart.
    public static Vector3 Tile(int column, int row) => new(column - 4 + row % 2 * 0.5f, 0, row * 0.866f);

    static void Menu()
    {
        Thing("Main Camera", Lens).AddComponent<Camera>();
        var menu = Thing("obj_menu", default).AddComponent<scr_menu>();
        menu.ableToChangeSound = true;
        menu.audioSor = menu.gameObject.AddComponent<AudioSource>();
        menu.snd_intro = Named<AudioClip>("snd_intro");
        // Start button; world (0, 0, 3) is screen (400, 300), and its solid collider lets a tap's
        // ray hit it.
        Thing("spr_menu5", new Vector3(0, 0, 3), 0.5f);
        var sound = Thing("obj_sound", new Vector3(3, 0, 1), 0.5f);
        sound.AddComponent<SpriteRenderer>();
        var box = Thing("obj_musicBox", default).AddComponent<scr_musicBox>();
        box.gameObject.AddComponent<AudioSource>().clip = Named<AudioClip>("snd_music");
        box.spr_on = Named<Sprite>("spr_on");
        box.spr_off = Named<Sprite>("spr_off");
        box.sound_spr = sound;
        menu.musicBox = box.gameObject;
    }

    /// <summary>
    /// The tiles, the start button of this scene and the fire copies are the only solid colliders
    /// here, so a tap's ray can reach nothing else.
    /// </summary>
    static void Board()
    {
        Thing("Main Camera", Lens).AddComponent<Camera>();
        // Rows and columns 0 and 8 form the ring of outside tiles, leaving 7 by 7, so 49, inner
        // tiles.
        for (var row = 0; row < 9; row++)
            for (var column = 0; column < 9; column++)
                Thing(row % 8 == 0 || column % 8 == 0 ? "obj_platformOutSide" : "obj_platform", Tile(column, row), 0.45f).AddComponent<scr_platform>();
        // The soul sits 0.75 above the centre tile; its children go back down by 0.75 to reach the
        // board.
        var soul = Thing("obj_deadSoul", Tile(4, 4) + new Vector3(0, 0.75f, 0)).AddComponent<scr_deadSoul>();
        soul.gameObject.AddComponent<SpriteRenderer>().sprite = Named<Sprite>("spr_deadSoul");
        soul.spr_burnt = Named<Sprite>("spr_burnt");
        soul.audioSor = soul.gameObject.AddComponent<AudioSource>();
        soul.snd_feasting = Named<AudioClip>("snd_feasting");
        soul.snd_ahh = Named<AudioClip>("snd_ahh");
        soul.snd_getInBelly = Named<AudioClip>("snd_getInBelly");
        soul.snd_ohBoy = Named<AudioClip>("snd_ohBoy");
        soul.snd_youFools = Named<AudioClip>("snd_youFools");
        // Each offset is one of Tile's six neighbour steps: right is (+1, 0), top right (+0.5,
        // +0.866), and so on.
        soul.l = Sensor(soul, "left", -1, 0);
        soul.r = Sensor(soul, "right", 1, 0);
        soul.tl = Sensor(soul, "topLeft", -0.5f, 0.866f);
        soul.tr = Sensor(soul, "topRight", 0.5f, 0.866f);
        soul.bl = Sensor(soul, "bottomLeft", -0.5f, -0.866f);
        soul.br = Sensor(soul, "bottomRight", 0.5f, -0.866f);
        // Offset 0, 0 puts this check over the soul's own tile rather than a neighbour.
        soul.obj_checkOutsider = Child(soul, "obj_checkOutsider", 0, 0);
        soul.obj_checkOutsider.AddComponent<scr_checkIfOut>().obj_deadSoulInPlay = soul.gameObject;
        var master = Thing("obj_gameMaster", default).AddComponent<scr_gameMaster>();
        master.audioSor = master.gameObject.AddComponent<AudioSource>();
        master.snd_flameOn = Named<AudioClip>("snd_flameOn");
        // As a prefab it stays out of Engine.objects, so it is never drawn, hit or found; only its
        // Instantiate copies join the scene.
        master.obj_fire = Thing("obj_fire", default, 0.45f, prefab: true);
        master.obj_deadSoulInPlay = soul.gameObject;
        (master.c1, master.c2, master.c3, master.c4, master.c5, master.c6) = (soul.l, soul.r, soul.tl, soul.tr, soul.bl, soul.br);
        master.demi = Thing("obj_demi", new Vector3(0, 0, 9));
        master.demi.AddComponent<Animation>().playing = "idle";
        soul.GM = master.gameObject;
        soul.mouth = new Vector3(0, 0.75f, 8.5f);
        soul.textT = Thing("textT", default);
        soul.textT.AddComponent<Text>();
        soul.textE = Thing("textE", default);
        soul.textE.AddComponent<Text>();
        // Radius 20 around height 30 covers the whole board, so while active a downward ray from
        // the camera meets it at height 50, nearer than any tile.
        soul.screenBlocker = Thing("obj_screenBlocker", new Vector3(0.25f, 30, 3.5f), 20);
        soul.screenBlocker.SetActive(false);
        soul.obj_light = Thing("obj_light", default, prefab: true);
        soul.blood = Thing("obj_blood", default, prefab: true);
        var king = Thing("obj_king", new Vector3(-4, 0, 10)).AddComponent<scr_king>();
        (king.startPos, king.endPos, king.speed) = (-4, 4, 1.5f);
    }

    /// <summary>
    /// A collider is added only for a positive radius, so objects made with radius 0 can't be
    /// tapped or sensed.
    /// </summary>
    static GameObject Thing(string name, Vector3 position, float radius = 0, bool trigger = false, bool prefab = false)
    {
        var thing = new GameObject(name, prefab);
        thing.transform.position = position;
        if (radius > 0)
        {
            var collider = thing.AddComponent<Collider>();
            collider.radius = radius;
            collider.isTrigger = trigger;
        }
        return thing;
    }

    static T Named<T>(string name) where T : UnityEngine.Object, new() => new() { name = name };

    // A small trigger on the board under the soul's own tile offset by x and z: it overlaps that tile alone.
    static GameObject Child(scr_deadSoul soul, string name, float x, float z)
    {
        // The position is set while there is no parent, so it is stored as the local offset; had
        // the parent been set first, the setter would subtract the soul's position and leave the
        // child at the offset in world space.
        var child = Thing(name, new Vector3(x, -0.75f, z), 0.1f, true);
        child.transform.parent = soul.transform;
        return child;
    }

    static GameObject Sensor(scr_deadSoul soul, string name, float x, float z)
    {
        var sensor = Child(soul, name, x, z);
        sensor.AddComponent<scr_checkPlace>().obj_deadSoulInPlay = soul.gameObject;
        return sensor;
    }

    /// <summary>
    /// Prints the menu buttons' tap points and the switch sprite, or the board grid, tallies and
    /// Demi's clip, and in both scenes whether the music plays.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("scene " + Engine.scene);
        if (Engine.scene == "scn_menu")
        {
            Console.WriteLine($"start (spr_menu5) at {Point("spr_menu5")}");
            Console.WriteLine($"sound switch (obj_sound) at {Point("obj_sound")}, showing {GameObject.Find("obj_sound").GetComponent<SpriteRenderer>().sprite.name}");
        }
        else
        {
            // Rows print top down; the left number is the row's screen y, and odd rows shift two
            // characters, half of a 4-character, 100-pixel column.
            for (var row = 8; row >= 0; row--)
                Console.WriteLine($"{Screen(Tile(0, row)).y,5:0} {new string(' ', row % 2 * 2)}{string.Concat(Enumerable.Range(0, 9).Select(c => Mark(Tile(c, row)) + "   "))}");
            Console.WriteLine("X     " + string.Concat(Enumerable.Range(0, 9).Select(c => $"{c * 100,-4}")) + "(+50 on odd rows)   o tile  F fire  . gap  S soul");
            Console.WriteLine($"trapped {GameObject.Find("textT").GetComponent<Text>().text}  escaped {GameObject.Find("textE").GetComponent<Text>().text}  Demi {GameObject.Find("obj_demi").GetComponent<Animation>().playing}");
        }
        // Needs obj_musicBox to have been kept across the scene change, as GameObject.Find gives
        // null otherwise.
        Console.WriteLine("music " + (GameObject.Find("obj_musicBox").GetComponent<AudioSource>().isPlaying ? "on" : "off"));
    }

    static string Point(string name)
    {
        // Gives the text to type after tap: the start button prints 400 300.
        var at = Screen(GameObject.Find(name).transform.position);
        return $"{at.x} {at.y}";
    }

    static char Mark(Vector3 at)
    {
        // Matches active objects within 0.3 in x and z, ignoring height, so the raised soul still
        // marks its tile; any other tile is 0.866 away in z or, in the same row, 1 away in x.
        var here = Engine.objects.Where(o => o.activeSelf && Math.Abs(o.transform.position.x - at.x) < 0.3f && Math.Abs(o.transform.position.z - at.z) < 0.3f).Select(o => o.name).ToList();
        // A tile set inactive with no fire on it prints as a gap.
        return here.Contains("obj_deadSoul") ? 'S' : here.Contains("obj_fire") ? 'F' : here.Any(n => n.StartsWith("obj_platform")) ? 'o' : '.';
    }

    static void Main(string[] args)
    {
        if (args.Length > 0)
            UnityEngine.Random.InitState(int.Parse(args[0]));
        Start();
        Show();
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (word.Length == 3 && word[0] == "tap")
            {
                // Invariant culture parses a decimal point on any locale; half a second then runs
                // so the tap's effects play out before printing.
                Press(new Vector3(float.Parse(word[1], CultureInfo.InvariantCulture), float.Parse(word[2], CultureInfo.InvariantCulture), 0));
                Run(0.5f);
            }
            else if (word.Length == 2 && word[0] == "wait")
                Run(float.Parse(word[1], CultureInfo.InvariantCulture));
            else
            {
                // Anything else prints the usage and skips Show, as nothing has changed.
                Console.WriteLine("tap X Y | wait SECONDS | quit");
                continue;
            }
            Show();
        }
    }
}
