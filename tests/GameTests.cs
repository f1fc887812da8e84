/*
 * Drives the program through Game.Play and reads the results back from the scene, the shared
 * materials and the controllers' static fields. Each test starts with New, because the static
 * picks, the winner and the engine's scene outlive scene loads and earlier tests; Game.material1
 * and material2 are never reset. Each frame lasts 0.02 s, so frame counts are times: 50 frames is
 * one second. This shared static state relies on xUnit running the tests of one class one at a
 * time.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job, each through the example's scenes and typed input.</summary>
public class GameTests
{
    /// <summary>A fresh run of the program: no picks, no winner, at the title.</summary>
    static void New()
    {
        // The picks and the winner are static, so without this a pick or result from an earlier
        // test would carry into the next one.
        CharaController.P1CharaBox = CharaController.P2CharaBox = 0;
        BattleController.winner = "";
        Game.Boot();
    }

    /// <summary>
    /// Plays each line as Game.Run would, but without printing the screen.
    /// </summary>
    static void Play(params string[] lines) => Array.ForEach(lines, Game.Play);

    /// <summary>A fresh run, straight to the battle and past its countdown.</summary>
    static void Battle()
    {
        New();
        // Frame 151 is the first one that shows "Dash!" (CountdownThenDashAndNoMoveBefore checks
        // frames 1, 51, 150 and 151), so input after this point is live.
        Play("click toBattleScene", "151");
    }

    /// <summary>
    /// GameObject.Find skips inactive objects, so a missing or hidden name throws here rather than
    /// returning null.
    /// </summary>
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static Vector3 At(string name) => GameObject.Find(name).transform.position;
    static string Text(string name) => Get<Text>(name).text;
    /// <summary>
    /// The invariant culture makes '.' the decimal point whatever the machine's locale, e.g.
    /// "0.04%" parses to 0.04.
    /// </summary>
    static float Dryness(string name) => float.Parse(Text(name).TrimEnd('%'), CultureInfo.InvariantCulture);

    [Fact]
    public void TitleBackgroundScrollsLeftAndWraps()
    {
        New();
        // 100 frames is 2 s of scrolling.
        Play("100");
        Assert.Equal(-10f, At("Background").x, 2);
        // 80 more frames, 180 in all, and x lies far to the right of -10, so the background has
        // wrapped.
        Play("80");
        Assert.InRange(At("Background").x, 17.5f, 17.77f);
    }

    [Fact]
    public void ButtonsLoadTheirScenesAndQuitEndsTheRun()
    {
        New();
        foreach (var (method, scene) in new[] { ("toCharaSelect", "SelectScene"), ("toBattleScene", "BattleScene"), ("toResultScene", "ResultScene"), ("toMainMenu", "StartScreen") })
        {
            Play("click " + method);
            Assert.Equal(scene, Engine.sceneName);
        }
        var output = new StringWriter();
        // Run calls Boot again, and its loop checks Engine.quit before reading the next line, so
        // the second click is never played.
        Game.Run(new StringReader("click quitGame\nclick toCharaSelect\n"), output);
        Assert.True(Engine.quit);
        Assert.DoesNotContain("SelectScene", output.ToString());
    }

    [Fact]
    public void CharacterSelectPicksLightsAndGoesToBattle()
    {
        New();
        // One frame holding Alpha5: Game.Play also types "5" into Input.inputString on the first
        // frame of the line.
        Play("click toCharaSelect", "1 Alpha5");
        Assert.Equal((0, 0), (CharaController.P1CharaBox, CharaController.P2CharaBox));
        Assert.Equal(Color.gray, Get<Renderer>("P1Light1").material.color);
        // With no picks made, Space returns to the title.
        Play("1 Space");
        Assert.Equal("StartScreen", Engine.sceneName);

        // Each digit is typed on its own one-frame line. The scene is still SelectScene 140 frames
        // later and becomes BattleScene within 20 more, so the switch comes between 2.8 s and 3.2
        // s after the picks.
        Play("click toCharaSelect", "1 Alpha2", "1 Alpha8", "140");
        Assert.Equal((2, 2), (CharaController.P1CharaBox, CharaController.P2CharaBox));
        Assert.Equal(Color.red, Get<Renderer>("P1Light1").material.color);
        Assert.Equal(Color.red, Get<Renderer>("P2Light1").material.color);
        Assert.Equal("SelectScene", Engine.sceneName);
        Play("20");
        Assert.Equal("BattleScene", Engine.sceneName);

        // Going back through the title and then holding 160 frames without picks stays in
        // SelectScene.
        Play("click toMainMenu", "click toCharaSelect", "160");
        Assert.Equal("SelectScene", Engine.sceneName);
        Assert.Equal((0, 0), (CharaController.P1CharaBox, CharaController.P2CharaBox));
    }

    [Fact]
    public void CountdownThenDashAndNoMoveBefore()
    {
        New();
        // material2 is a static asset that survives scene loads, so a stale saturation of 2 is set
        // first to check that loading the battle resets both materials to 0.8.
        Game.material2.SetFloat("_Sat", 2f);
        Play("click toBattleScene", "1");
        Assert.Equal("3", Text("Countdown"));
        Assert.Equal((0.8f, 0.8f), (Game.material1.GetFloat("_Sat"), Game.material2.GetFloat("_Sat")));
        // The keys are held during the countdown. The positions checked at frame 150 show they did
        // not move the turtles.
        Play("50 D LeftArrow");
        Assert.Equal("2", Text("Countdown"));
        Play("99 D LeftArrow");
        Assert.Equal("1", Text("Countdown"));
        Assert.Equal(-4.53f, At("Player1_Turtle").x, 3);
        Assert.Equal(4.53f, At("Player2_Turtle").x, 3);
        Play("1");
        Assert.Equal("Dash!", Text("Countdown"));
    }

    [Fact]
    public void TurtlesWalkTurnAndSwimUp()
    {
        Battle();
        // 20 frames is 0.4 s. x moves from -4.53 to -5.29, 0.76 units, about 1.9 units a second.
        Play("20 A RightArrow");
        Assert.Equal(-5.29f, At("Player1_Turtle").x, 2);
        Assert.Equal(5.29f, At("Player2_Turtle").x, 2);
        // Game builds Player1 with scale x -0.45 and Player2 with +0.45, so both signs have
        // flipped after walking outward.
        Assert.True(GameObject.Find("Player1_Turtle").transform.localScale.x > 0);
        Assert.True(GameObject.Find("Player2_Turtle").transform.localScale.x < 0);
        Assert.True(Get<Animator>("Player1_Turtle").GetBool("walk"));
        // One frame with no keys held clears walk.
        Play("1");
        Assert.False(Get<Animator>("Player2_Turtle").GetBool("walk"));

        // The rock's top is at y -1.455 (centre -2.455, half height 1), so y below -3.9 puts both
        // turtles in the water, and the positive velocity shows them swimming up.
        Play("60 A RightArrow", "250 W UpArrow");
        foreach (var turtle in new[] { "Player1_Turtle", "Player2_Turtle" })
        {
            Assert.True(At(turtle).y < -3.9f);
            Assert.True(Get<Rigidbody2D>(turtle).velocity.y > 0);
        }
    }

    [Fact]
    public void ChargeShovesOnlyAnOpponentInFront()
    {
        Battle();
        // After holding and then releasing G and Comma, neither turtle moves, because neither
        // faces the other.
        Play("50 G Comma", "1", "1");
        Assert.Equal(-4.53f, At("Player1_Turtle").x, 2);
        Assert.Equal(4.53f, At("Player2_Turtle").x, 2);

        // After walking right, the release of G shoves Player2 from 4.53 to about 5.53, one unit.
        Play("200 D", "50 G", "1", "1");
        Assert.Equal(5.53f, At("Player2_Turtle").x, 1);
        Play("400 Comma", "1", "1");
        Assert.Equal(-1.53f, At("Player1_Turtle").x, 1);
    }

    [Fact]
    public void PickupAppearsInTheWaterAndGoesToTheItemBox()
    {
        Battle();
        // The pickup appears between frame 448 and frame 450 after the countdown, about 9 s in.
        Play("448");
        Assert.True(GameObject.Find("Item1(Clone)") == null && GameObject.Find("Item2(Clone)") == null);
        Play("2");
        var pickup = GameObject.Find("Item1(Clone)") ?? GameObject.Find("Item2(Clone)");
        // The pickup sits at x ±7.5, beyond the rock's ends at ±7, and at y -4.7, in the water.
        Assert.Equal(7.5f, Math.Abs(pickup.transform.position.x), 2);
        Assert.Equal(-4.7f, pickup.transform.position.y, 2);

        bool left = pickup.transform.position.x < 0;
        Play(left ? "75 A" : "75 RightArrow", "60");
        // A destroyed object compares equal to null, yet the reference can still be read, so
        // pickup.name below still works.
        Assert.True(pickup == null);
        Assert.Equal(pickup.name == "Item1(Clone)" ? "turtle2" : "turtle3", Get<SpriteRenderer>(left ? "ItemBox1" : "ItemBox2").sprite.name);
    }

    [Fact]
    public void UsedItemsAppearMoveAndGo()
    {
        Battle();
        Play("1 H Period");
        Assert.True(GameObject.Find("ItemPrefab2(Clone)") == null && GameObject.Find("ItemPrefab3(Clone)") == null);

        // Sets the taken items directly instead of collecting pickups.
        Get<ItemBoxController1>("ItemBox1").itemTaken = 2;
        Get<ItemBoxController2>("ItemBox2").itemTaken = 3;
        Play("1 H Period");
        var item2 = GameObject.Find("ItemPrefab2(Clone)");
        var item3 = GameObject.Find("ItemPrefab3(Clone)");
        // The item appears at x -2.53, two units right of Player1 at -4.53.
        Assert.Equal(-2.53f, item2.transform.position.x, 2);
        Assert.Equal(0.77f, item2.transform.position.y, 2);
        // The item appears one unit right of Player2 at 4.53.
        Assert.Equal(5.53f, item3.transform.position.x, 2);
        Play("100");
        // After 100 frames (2 s) the item has moved 10 units right, 5 units a second.
        Assert.Equal(15.53f, item3.transform.position.x, 1);
        Play("160");
        // The second item is gone within 260 frames of use. The first lasts longer but is gone
        // within 510 frames.
        Assert.True(item3 == null);
        Assert.False(item2 == null);
        Play("250");
        Assert.True(item2 == null);
    }

    [Fact]
    public void TurtlesDryOnTheRockAndSoakInTheWater()
    {
        Battle();
        Assert.Equal("0.04%", Text("DryPower1"));
        Play("50");
        // A reading taken 50 frames (1 s) after the countdown.
        var early = Dryness("DryPower1");
        var saturation = Game.material1.GetFloat("_Sat");
        Play("70 A");
        var atEdge = Dryness("DryPower1");
        Assert.True(early > 0 && atEdge > early);
        Assert.True(Game.material1.GetFloat("_Sat") > saturation && saturation > 0.8f);
        Play("400");
        Assert.True(Dryness("DryPower1") < atEdge);
    }

    [Fact]
    public void TurtleOnItsBackDoesNotWalk()
    {
        Battle();
        // The Rigidbody2D rotation writes the transform's, so this turns the turtle onto its back.
        Get<Rigidbody2D>("Player1_Turtle").rotation = 180;
        Play("20 D");
        Assert.Equal(-4.53f, At("Player1_Turtle").x, 2);
    }

    [Fact]
    public void DriedOutTurtleWinsAndResultShowsIt()
    {
        // Each case holds a key that walks one turtle off the rock into the water, so the other
        // turtle dries out first and wins.
        foreach (var (soaked, announce, color, winner, loser) in new[] {
            ("RightArrow", "1Pの勝ち！", Color.red, "turtleImage2", "turtleImage3"),
            ("A", "2Pの勝ち！", Color.blue, "turtleImage3", "turtleImage2") })
        {
            New();
            // The picks are 2 and 9. The first "151" waits out the switch to BattleScene, the
            // second the countdown, then "2700" runs 54 s of battle.
            Play("click toCharaSelect", "1 Alpha2", "1 Alpha9", "151", "151", "70 " + soaked, "2700");
            Assert.Equal("ResultScene", Engine.sceneName);
            Assert.Equal(announce, Text("Announce"));
            Assert.Equal(color, Get<Text>("Announce").color);
            Assert.Equal(winner, Get<SpriteRenderer>("Winner").sprite.name);
            Assert.Equal(loser, Get<SpriteRenderer>("Loser").sprite.name);
        }

        New();
        // A stale winner is left from earlier; when both turtles are soaked, 12000 frames (240 s)
        // still ends in a draw, so the old winner does not decide the result.
        BattleController.winner = "Player1";
        Play("click toBattleScene", "151", "70 A RightArrow", "12000");
        Assert.Equal("ResultScene", Engine.sceneName);
        Assert.Equal("引き分け！", Text("Announce"));
    }
}
