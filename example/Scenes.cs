// The engine's part that the editor plays in Unity: the menu and the levels as an author set them up,
// and frames of held keys and clicks.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scenes
{
    /// <summary>
    /// Every frame is 0.05 s long, so 0.3 s of input is six frames.
    /// </summary>
    public const float Step = 0.05f;

    /// <summary>
    /// Indexed by level minus one; every map needs a 'P', since Level sets the player's fields
    /// without a check.
    /// </summary>
    static readonly string[] Maps =
    {
        "#########\n#P..1...#\n#.......#\n#0..x..g#\n#2......#\n#########",
        "#######\n#P.1..#\n#0....#\n#2.3..#\n#######",
        "#######\n#P.1..#\n#0....#\n#######",
    };
    /// <summary>
    /// Indexed like Maps; Level hands the recipe and the min and max values to the player
    /// unchanged.
    /// </summary>
    static readonly int[][] Recipes = { new[] { 1, 2 }, new[] { 1, 2, 3 }, new[] { 1 } };
    static readonly int[] CodeMin = { 0, 0, 12 }, CodeMax = { 0, 5, 19 };

    // Holds the keys for that much game time, in frames of Step seconds.
    public static void Run(float seconds, params KeyCode[] keys)
    {
        // Rounds to the nearest frame count and runs at least one: 0.3 s gives 6 frames, 0.01 s or
        // 0 gives 1.
        for (int i = Math.Max(1, (int)Math.Round(seconds / Step)); i > 0; i--) Engine.Frame(Step, keys);
    }

    // Presses a menu button, or the level's Back button, in a frame; the next frame shows what it loaded.
    public static void Click(string button)
    {
        // The action runs after Start and before triggers and Update; the scene it requests is
        // built at the end of this frame.
        Engine.Frame(Step, new KeyCode[0], () =>
        {
            // Back is looked up on the level's player, so it works only while a level is loaded.
            if (button == "Back") GameObject.Find("Player").GetComponent<PlayerMove>().BackToMain();
            else GameObject.Find(button).GetComponent<ButtonColor>().LoadScene();
        });
        Run(Step);
    }

    public static void Register()
    {
        Engine.Register("Menu", Menu);
        for (int n = 1; n <= 3; n++)
        {
            // A copy per pass: the lambdas would otherwise share the loop variable and all see its
            // final value, 4.
            int level = n;
            Engine.Register("Map" + level, () => Level(level));
        }
    }

    public static void Menu()
    {
        Console.WriteLine("scene Menu");
        // Made on every menu build; the tests expect a duplicate from a reload to destroy itself
        // while the first manager stays.
        new GameObject("GameManager").AddComponent<GameManager>();
        for (int n = 1; n <= 3; n++)
        {
            GameObject button = new GameObject("Level" + n);
            button.AddComponent<Image>();
            ButtonColor color = button.AddComponent<ButtonColor>();
            color.MyNumber = n;
            Fill(color);
        }
        new GameObject("Input").AddComponent<InputScript>();
    }

    // '#' a wall, 'P' the player, '0' the cauldron, '1'-'3' recipe items, 'x' a death tile,
    // 'g' a ground-reach tile; the top line is the highest row.
    public static void Level(int n)
    {
        string[] rows = Maps[n - 1].Split('\n');
        // The tests count these printed lines to see that a level was reloaded.
        Console.WriteLine("scene Map" + n + "\n" + Maps[n - 1]);
        Tilemap wall = new GameObject("Wall").AddComponent<Tilemap>();
        Tilemap ground = new GameObject("Ground").AddComponent<Tilemap>();
        GameObject items = new GameObject("Items");
        // A prefab is only copied, so Find("BlowUp") succeeds only while a copy exists; the copy's
        // events fire about 0.5 s and 1 s after it appears.
        GameObject blowUp = new GameObject("BlowUp", true);
        blowUp.AddComponent<BlowupScript>();
        Animator clip = blowUp.AddComponent<Animator>();
        clip.AddEvent(0.5f, "CallBack");
        clip.AddEvent(1f, "EndOfThis");
        PlayerMove player = null;
        Item cauldron = null;
        for (int y = 0; y < rows.Length; y++)
        {
            for (int x = 0; x < rows[y].Length; x++)
            {
                char c = rows[y][x];
                // Rows are flipped: in Map1's six rows, row 0 becomes y 5 and the player's row 1
                // becomes y 4.
                Vector3Int cell = new Vector3Int(x, rows.Length - 1 - y, 0);
                (c == '#' ? wall : ground).SetTile(cell, new TileBase());
                if (c == '#' || c == '.') continue;
                // Names come from the character, such as "Itemx" or "Item0", and the sprite and
                // clip take the same name.
                GameObject go = new GameObject(c == 'P' ? "Player" : "Item" + c);
                go.transform.position = new Vector3(x, cell.y, 0);
                go.AddComponent<SpriteRenderer>().sprite = Named<Sprite>(go.name);
                go.AddComponent<Collider2D>();
                if (c == 'P')
                {
                    player = go.AddComponent<PlayerMove>();
                    continue;
                }
                go.transform.parent = items.transform;
                Item item = go.AddComponent<Item>();
                // 'x' gives -1, 'g' gives -2 and a digit its value, so '3' gives 3.
                item.ID = c == 'x' ? -1 : c == 'g' ? -2 : c - '0';
                item.FlipX = c == 'x';
                item.BlowUpPrefab = blowUp;
                Fill(item);
                item.AudioSo.clip = Named<AudioClip>(go.name);
                if (c == '0') cauldron = item;
            }
        }
        player.wall = wall;
        player.ground = ground;
        player.Items = items;
        player.Bogracs = cauldron;
        player.LevelNum = n;
        player.LevelMin = CodeMin[n - 1];
        player.LevelMax = CodeMax[n - 1];
        player.Recipe = Recipes[n - 1];
        // One value of 20 for each recipe entry: two for level 1, three for level 2.
        player.Collect = Recipes[n - 1].Select(_ => 20f).ToArray();
        player.IntroTime = 3;
        player.timeToMove = 0.2f;
        player.timeToShowCode = 3;
        player.timeToSwitch = 10;
        player.timeToWarn = 2;
        player.EndTime = 2;
        // Filled last, so the fields set above keep their values.
        Fill(player);
        GameObject bubble = new GameObject("Bubble") { tag = "Bubble" };
        BackGround sound = bubble.AddComponent<BackGround>();
        sound.BubMin = 2;
        sound.BubMax = 4;
        sound.CreMin = 5;
        sound.CreMax = 9;
        Fill(sound);
    }

    static T Named<T>(string name) where T : Object, new() => new T { name = name };

    // Every reference the author left empty gets a blank placeholder named after its field:
    // UI objects are hidden images, Mage takes three clips.
    static void Fill(Component script)
    {
        // Only public fields whose value is null are filled; value-type fields and references
        // already set are left alone.
        foreach (var field in script.GetType().GetFields().Where(f => f.GetValue(script) is null))
        {
            Type type = field.FieldType;
            if (!type.IsArray)
            {
                field.SetValue(script, Part(type, field.Name));
                continue;
            }
            // Mage gets three elements and any other array one, named from 1: Mage1 to Mage3.
            Array parts = Array.CreateInstance(type.GetElementType(), field.Name == "Mage" ? 3 : 1);
            for (int i = 0; i < parts.Length; i++) parts.SetValue(Part(type.GetElementType(), field.Name + (i + 1)), i);
            field.SetValue(script, parts);
        }
    }

    /// <summary>
    /// A Sprite or AudioClip is a bare named asset, a GameObject a hidden object with an Image, and
    /// any other type a new object carrying that component; an AudioSource field named AudioMusic
    /// thus logs "play AudioMusic".
    /// </summary>
    static object Part(Type type, string name)
    {
        if (type == typeof(Sprite)) return Named<Sprite>(name);
        if (type == typeof(AudioClip)) return Named<AudioClip>(name);
        // The object is made in the scene, so a script placed on it gets Awake at once and Start
        // in the next frame.
        GameObject go = new GameObject(name);
        if (type == typeof(GameObject))
        {
            go.AddComponent<Image>();
            go.SetActive(false);
            return go;
        }
        Component part = go.AddComponent(type);
        if (part is AudioSource source) source.clip = Named<AudioClip>(name);
        return part;
    }
}
