// Plays the host's part that Unity plays for the game: builds each scene by name with the objects
// that the scripts look up, wires their inspector fields, sets the input axes, runs frames on typed
// input and prints what the screen would show. Art is blank placeholders named after their fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>The players' materials: assets, kept across scene loads.</summary>
    public static readonly Material material1 = new Material { name = "material1" }, material2 = new Material { name = "material2" };

    static void Main() => Run(Console.In, Console.Out);

    /// <summary>Starts at the title, then plays each line of input and prints the screen after it.</summary>
    public static void Run(TextReader input, TextWriter output)
    {
        Boot();
        output.Write(Screen());
        for (string line; !Engine.quit && (line = input.ReadLine()) != null;)
        {
            Play(line);
            output.Write(Screen());
        }
    }

    public static void Boot()
    {
        Engine.quit = false;
        Input.held = Input.previous = new HashSet<KeyCode>();
        Input.axes["Horizontal1"] = (KeyCode.A, KeyCode.D);
        Input.axes["Vertical1"] = (KeyCode.S, KeyCode.W);
        Input.axes["Horizontal"] = (KeyCode.LeftArrow, KeyCode.RightArrow);
        Input.axes["Vertical"] = (KeyCode.DownArrow, KeyCode.UpArrow);
        Engine.build = Build;
        Engine.Load("StartScreen");
    }

    /// <summary>"N KEY ..." holds the keys for N frames; "click METHOD" presses the button that calls
    /// that SceneController method, then runs one frame.</summary>
    public static void Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        if (words[0] == "click")
        {
            var buttons = Engine.scene.Select(g => g.GetComponent<SceneController>()).First(c => c != null);
            typeof(SceneController).GetMethod(words[1]).Invoke(buttons, null);
            words = new[] { "1" };
        }
        var keys = words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray();
        for (int frame = 0; frame < int.Parse(words[0]); frame++)
        {
            Input.held = new HashSet<KeyCode>(keys);
            Input.inputString = frame > 0 ? "" : string.Concat(keys.Where(k => k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9).Select(k => k - KeyCode.Alpha0));
            Engine.Frame();
        }
    }

    public static string Screen()
    {
        var screen = new StringWriter();
        screen.WriteLine($"== {Engine.sceneName}");
        foreach (var g in Engine.scene.Where(g => g.activeSelf))
        {
            screen.Write($"{g.name} {g.transform.position}");
            var text = g.GetComponent<Text>();
            if (text != null) screen.Write($" \"{text.text}\" {text.color}");
            var renderer = g.GetComponent<Renderer>();
            if (renderer is SpriteRenderer sprite && sprite.sprite != null) screen.Write($" sprite={sprite.sprite.name}");
            var material = renderer?.material;
            if (material != null) screen.Write(material.HasProperty("_Sat") ? $" _Sat={material.GetFloat("_Sat"):F3}" : $" {material.color}");
            foreach (var flag in g.GetComponent<Animator>()?.flags ?? new Dictionary<string, bool>()) screen.Write($" {flag.Key}={flag.Value}");
            screen.WriteLine();
        }
        return screen.ToString();
    }

    static void Build(string scene)
    {
        Add<SceneController>("Buttons");
        switch (scene)
        {
            case "StartScreen":
                Add<MenuController>("Background");
                break;
            case "SelectScene":
                Add<CharaController>("CharaSelect");
                Add<Renderer>("P1Light1").material = new Material { name = "P1Light1" };
                Add<Renderer>("P2Light1").material = new Material { name = "P2Light1" };
                break;
            case "BattleScene":
                Battle();
                break;
            case "ResultScene":
                Wire(Add<ResultController>("Result"), Art("turtleImage1", "turtleImage2", "turtleImage3").Append("announce").Append(Add<Text>("Announce")).ToArray());
                Add<SpriteRenderer>("Winner");
                Add<SpriteRenderer>("Loser");
                break;
        }
    }

    static void Battle()
    {
        // The rock: its top is where the turtles stand, and it ends short of the pickups at x = +-7.5.
        var rock = Add<Collider2D>("Rock").transform;
        rock.position = new Vector3(0, -2.455f);
        rock.localScale = new Vector3(14, 2, 1);
        var player1 = Turtle("Player1_Turtle", material1, -0.45f);
        var player2 = Turtle("Player2_Turtle", material2, 0.45f);
        Wire(Add<SpriteRenderer>("ItemBox1").gameObject.AddComponent<ItemBoxController1>(), Art("turtle2", "turtle3", "whiteSquare"));
        Wire(Add<SpriteRenderer>("ItemBox2").gameObject.AddComponent<ItemBoxController2>(), Art("turtle2", "turtle3", "whiteSquare"));
        var battle = Add<BattleController>("Battle");
        battle.material1 = material1;
        battle.material2 = material2;
        Wire(battle, "Player1", player1, "Player2", player2,
            "rb1", player1.GetComponent<Rigidbody2D>(), "rb2", player2.GetComponent<Rigidbody2D>(),
            "anim1", player1.GetComponent<Animator>(), "anim2", player2.GetComponent<Animator>(),
            "text", Add<Text>("Countdown"), "drypower1", Add<Text>("DryPower1"), "drypower2", Add<Text>("DryPower2"),
            "item1", Prefab<PrefabController2>("Item1", true), "item2", Prefab<PrefabController3>("Item2", true),
            "itemPrefab2", Prefab<ItemPrefabController2>("ItemPrefab2", false), "itemPrefab3", Prefab<ItemPrefabController3>("ItemPrefab3", false));
    }

    static GameObject Turtle(string name, Material material, float scaleX)
    {
        var turtle = Add<SpriteRenderer>(name);
        turtle.material = material;
        turtle.transform.localScale = new Vector3(scaleX, 0.45f, 1);
        turtle.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        turtle.gameObject.AddComponent<Collider2D>();
        turtle.gameObject.AddComponent<Animator>();
        return turtle.gameObject;
    }

    static GameObject Prefab<T>(string name, bool pickup) where T : Component, new()
    {
        var prefab = Engine.Asset(Add<T>(name).gameObject);
        if (pickup)
        {
            prefab.AddComponent<Collider2D>();
            prefab.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        }
        return prefab;
    }

    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    /// <summary>Field name and placeholder sprite of that name, for each name.</summary>
    static object[] Art(params string[] names) => names.SelectMany(n => new object[] { n, new Sprite { name = n } }).ToArray();

    /// <summary>Sets fields by name, as the inspector does: name, value, name, value, ...</summary>
    static void Wire(object component, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
            component.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
    }
}
