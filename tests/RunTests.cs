/*
 * Drives whole game runs through the test host and checks their effects on the game state, the UI,
 * the saved data and the Play Games stubs. A run is started by pressing controls, advanced with
 * timed waits or frame steps, and steered by Steer.Run until a predicate holds. Then the state is
 * asserted. Each test seeds the random source first, so tile contents and the outcomes asserted
 * below are fixed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static TestHost;

public class RunTests
{

    /// <summary>
    /// Looks up a road tile by its name, which is its ground number; First throws if no tile has
    /// that number.
    /// </summary>
    static GroundManager Tile(int n) { return Host.Tiles().First(t => t.name == n.ToString()); }

    static Transform Pedestrian(GroundManager t)
    {
        // Returns the tile's first child tagged "human", or null when the tile has no pedestrian.
        return Enumerable.Range(0, t.transform.childCount).Select(t.transform.GetChild).FirstOrDefault(c => c.CompareTag("human"));
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Compares each of x, y and z to three decimal places.
        for (int i = 0; i < 3; i++) Assert.Equal(expected[i], actual[i], 3);
    }

    [Fact]
    public void FirstTapStartsARunThatCrossesTurnsSpeedsUpAndStreamsTheRoad()
    {
        TestHost.Do("seed 3");
        TestHost.Menu();
        GameController gc = TestHost.Script<GameController>();
        Transform car = gc.playerObject;
        TestHost.Do("press TurnPlayer");
        // Active comes from the static TestHost import.
        Assert.True(gc.gameStart && Active("GameUI") && !Active("MainUI") && DataUtil.GetBackButtonType() == "gaming");
        Assert.Equal(1, DataUtil.GetTotalGames());

        // Each cross press moves the car sideways to the other lane, so x alternates between 0.4
        // and -0.4.
        TestHost.Do("wait 0.5", "press CrossPlayer", "wait 0.9");
        Assert.Equal(0.4f, car.position.x, 3);
        TestHost.Do("press CrossPlayer", "wait 0.9");
        Assert.Equal(-0.4f, car.position.x, 3);
        TestHost.Do("wait 1");
        Near(new Vector3(-5, 10, -5), TestHost.Get("Main Camera").transform.localPosition);
        // The main menu object is gone once the run is under way.
        Assert.DoesNotContain(Engine.Objects, o => o.name == "MainMenu");

        // Past three bends and the first speed-up, settled on a straight tile in a lane. A recycled
        // tile keeps only its road: obstacles, pedestrians and scenery go back to the pool.
        bool leftOnRecycled = false;
        Steer.Run(40, () =>
        {
            // The check runs on every step, so one recycled tile holding more than its single road
            // child anywhere in the run fails the test.
            leftOnRecycled |= Engine.Objects.Any(o => o.GetComponent<GroundManager>() != null && !o.activeSelf && o.transform.childCount > 1);
            Transform t = Tile(gc.currentGroundCount).transform;
            // The car's offset from its tile is measured against the tile's yaw, so the lane test
            // below holds on tiles facing any direction.
            float across = Transform.Turn(-t.yaw, car.position - t.position).x;
            return Steer.Bends >= 3 && gc.currentGroundCount > 54 && t.GetChild(0).name == "ground" && Mathf.Abs(Mathf.Abs(across) - 0.4f) < 0.01f
                && Mathf.Abs(Mathf.DeltaAngle(car.localEulerAngles.y, t.GetComponent<GroundManager>().groundDirection)) < 0.01f;
        });
        Assert.True(!gc.gameOver && !leftOnRecycled && Steer.Bends >= 3 && gc.speedLevel == 2 && gc.SpeedUpText.activeSelf);
        // At speed level 2 the minimum speed is 3.25 plus one 0.25 step, so 3.5.
        Assert.Equal(3.25f + 0.25f, gc.SpeedMin, 3);
        // The score trails the tile count by three, e.g. tile 58 shows "55".
        Assert.Equal((gc.currentGroundCount - 3).ToString(), gc.scoreText.text);

        List<GroundManager> road = Host.Tiles().ToList();
        // The first tile still alive is at most 11 behind the car, and the last is the newest
        // generated one.
        Assert.InRange(int.Parse(road[0].name), gc.currentGroundCount - 11, gc.currentGroundCount);
        Assert.Equal(gc.groundCount, int.Parse(road.Last().name));
        Assert.True(gc.groundCount > gc.currentGroundCount + 15);
        // Fewer tile objects than tiles generated shows that tiles were reused.
        Assert.True(Engine.Objects.Count(o => o.GetComponent<GroundManager>() != null) < gc.groundCount);
        // No scenery left on the road.
        foreach (GameObject map in Engine.Objects.Where(o => o.CompareTag("map") && o.activeInHierarchy))
            Assert.DoesNotContain(road, t => System.Math.Max(Mathf.Abs(t.transform.position.x - map.transform.position.x),
                Mathf.Abs(t.transform.position.z - map.transform.position.z)) < 1.2f);

        // A pedestrian ahead steps through its frames, one shown at a time.
        Transform walker = road.Where(t => int.Parse(t.name) > gc.currentGroundCount + 3).Select(Pedestrian).First(p => p != null).GetChild(0);
        var shown = new HashSet<int>();
        // Samples the animation over ten frames to see that it moves.
        for (int i = 0; i < 10; i++, Engine.Frame()) shown.Add(walker.GetComponent<Frame3DAnimation>().CurrentFrame);
        Assert.True(shown.Count > 1);
        // Exactly one of the three frame children is visible.
        Assert.Single(Enumerable.Range(0, 3), f => walker.GetChild(f).gameObject.activeSelf);
    }

    [Fact]
    public void CrushingCountsKillsByTheComboMultiplierAndAMissedPedestrianBreaksTheCombo()
    {
        TestHost.Do("seed 6");
        TestHost.Menu(() => { DataUtil.SetCharactor("s5", 1); DataUtil.SetSelectCar("s5"); });
        GameController gc = TestHost.Script<GameController>();
        // Tile 4 always has a pedestrian in the starting lane.
        GameObject first = Pedestrian(Tile(4)).GetChild(0).gameObject;
        TestHost.Do("press TurnPlayer", "wait 1");
        // The pedestrian on tile 4 is crushed within a second, and a single kill shows no combo
        // text.
        Assert.True(!first.activeSelf && gc.killCount == 1 && !gc.ComboText.activeSelf);

        int kills = gc.killCount, multiplied = 0;
        Steer.Run(60, () =>
        {
            if (gc.killCount != kills)
            {
                // The multiplier table: combo 1–4 gives 1, 5–9 gives 2, 10–59 gives c/10+2 (e.g.
                // 12 gives 3), and 60 or more gives 8.
                int c = gc.comboCount, m = c >= 60 ? 8 : c >= 10 ? c / 10 + 2 : c >= 5 ? 2 : 1;
                Assert.Equal(m, gc.killCount - kills);
                Assert.Equal(gc.killCount.ToString(), gc.KillText.text);
                // Combo text shows only from a combo of 2 upwards.
                Assert.Equal(c > 1, gc.ComboText.activeSelf);
                if (c > 1) Assert.Equal(c + " COMBO", TestHost.Text("ComboText"));
                if (m > 1) Assert.Equal("x" + m, TestHost.Text("KillMultipleText"));
                kills = gc.killCount;
                multiplied = System.Math.Max(multiplied, m);
                // After the first x3, the combo jumps to the top of the table for one more crush.
                if (m == 3) gc.comboCount = 59;
            }
            return multiplied == 8;
        });
        Assert.True(multiplied == 8 && !gc.gameOver);

        // Runs until the combo has dropped to zero, which here comes from a missed pedestrian.
        Steer.Run(30, () => gc.comboCount == 0, false);
        Assert.True(gc.comboCount == 0 && gc.ComboBreakText.activeSelf && !gc.ComboText.activeSelf);
    }

    [Fact]
    public void GameOverStoresAndReportsTheRunShowsTheCardAndRestartsOrGoesHome()
    {
        TestHost.Do("seed 3");
        TestHost.Menu(() => { DataUtil.SetBest(5); DataUtil.SetTotalScore(4990); DataUtil.SetTotalGold(7); DataUtil.SetTotalGames(49); });
        PlayGamesPlatform.Scores.Clear(); PlayGamesPlatform.Progress.Clear();
        GameController gc = TestHost.Script<GameController>();
        // No turn at the first bend: the car runs off the road onto the plane.
        TestHost.Do("press TurnPlayer");
        for (int f = 0; f < 900 && !gc.gameOver; f++) Engine.Frame();
        Assert.True(gc.gameOver);
        // Off the road the car comes to rest at y -0.3.
        Assert.Equal(-0.3f, gc.playerObject.position.y, 2);
        // Score 15, total, best, gold + kills 2, best crush and combo 2.
        Assert.Equal(new long[] { 15, 4990 + 15, 15, 7 + 2, 2, 2 }, new long[] { DataUtil.GetScore(), DataUtil.GetTotalScore(),
            DataUtil.GetBest(), DataUtil.GetTotalGold(), DataUtil.GetBestCrush(), DataUtil.GetBestCombo() });
        // Each leaderboard gets one submission, in this order.
        Assert.Equal(new[] { ("LEADERBOARD_ID_DISTANCE", 15L), ("LEADERBOARD_ID_CRUSH", 2L), ("LEADERBOARD_ID_COMBO", 2L) }, PlayGamesPlatform.Scores);
        // Total games 49+1 reaches 50 and total score 4990+15 reaches 5005, so both achievements
        // are reported.
        Assert.Equal(new[] { "ACHIEVEMENT_ID_50_GAMES", "ACHIEVEMENT_ID_5K_TOTAL" }, PlayGamesPlatform.Progress.Select(p => p.id));
        // The end popup is not up at game over itself; it appears after the wait below.
        Assert.False(Active("EndPopup"));

        TestHost.Do("wait 1.1");
        Assert.True(Active("EndPopup") && Active("ScorePanel"));
        Assert.NotNull(TestHost.Get("ShareImage").GetComponent<UnityEngine.UI.Image>().overrideSprite);
        Assert.Equal(Lang("Distance") + ":15\n" + Lang("Crush") + ":2\n" + Lang("MaxCombo") + ":2", TestHost.Text("ScoreCard"));
        string file = PlayerPrefs.GetString("file");
        // The screenshot path is stored in PlayerPrefs under "file", and the file has to exist on
        // disk.
        Assert.True(file == Application.persistentDataPath + "/screenshot.png" && File.Exists(file));

        // The next run starts by itself; an obstacle in its lane stops the car, best stays.
        PlayGamesPlatform.Scores.Clear();
        TestHost.Do("seed 5", "press EndReStart", "wait 1.5");
        gc = TestHost.Script<GameController>();
        // 49 stored, plus the first run, plus this restart makes 51.
        Assert.True(gc.gameStart && DataUtil.GetTotalGames() == 51);
        for (int f = 0; f < 900 && !gc.gameOver; f++) Engine.Frame();
        Vector3 stopped = gc.playerObject.position;
        TestHost.Do("wait 1");
        // Over a further second the stopped car keeps its z to one decimal.
        Assert.Equal(stopped.z, gc.playerObject.position.z, 1);
        Assert.True(DataUtil.GetScore() == 8 && DataUtil.GetBest() == 15);
        // With a score of 8 under the best of 15, no distance score is posted.
        Assert.DoesNotContain(PlayGamesPlatform.Scores, s => s.board == "LEADERBOARD_ID_DISTANCE");

        TestHost.Do("press EndHome", "wait 0.5");
        Assert.True(Active("MainMenu") && DataUtil.GetBackButtonType() == "ready");
        // The menu shows the last score, then the best.
        Assert.Equal("8 15", TestHost.Text("LastScore") + " " + TestHost.Text("BestScore"));
    }

    [Fact]
    public void TutorialStopsForTheRightControlShowsItsMessagesAndRecordsItselfDone()
    {
        TestHost.Start();
        TestHost.Do("wait 2.1", "press Touch Panel", "press Touch Panel", "press Touch Panel", "press Touch Panel");
        GameController gc = TestHost.Script<GameController>();
        Assert.True(gc.isTutorial);
        // The tutorial run does not start until 30 tiles are built.
        for (; gc.groundCount < 30; Engine.Frame()) Assert.False(gc.gameStart);
        Assert.True(gc.gameStart && !gc.Loading.activeSelf);
        var stops = new List<int>();
        var texts = new List<string>();
        // Bounded at 1800 frames, and ends early once the host holds a new GameController.
        for (int f = 0; f < 30 * 60 && TestHost.Script<GameController>() == gc; f++)
        {
            if (texts.LastOrDefault() != gc.TutorialText.text) texts.Add(gc.TutorialText.text);
            // Speed zero with tutorialMode 2 or above means the car is held for a control: mode 2
            // waits for a cross, other modes for a turn.
            if (gc.SpeedMin == 0 && gc.tutorialMode >= 2)
            {
                bool cross = gc.tutorialMode == 2;
                Vector3 at = gc.playerObject.position;
                // The wrong control is pressed first, and the car must not move.
                TestHost.Do(cross ? "press TurnPlayer" : "press CrossPlayer", "wait 0.5");
                Near(at, gc.playerObject.position);
                // Cross stops are stored as positive tile numbers and turn stops as negative ones,
                // so one list records both the order and the kind.
                stops.Add(cross ? gc.currentGroundCount : -gc.currentGroundCount);
                TestHost.Do(cross ? "press CrossPlayer" : "press TurnPlayer");
                // The right control releases the stop and returns the mode to 1.
                Assert.Equal(1, gc.tutorialMode);
            }
            else Engine.Frame();
        }
        Assert.Equal(new[] { 11, 14, 17, 20, 23, 27, -38, -43, -48, -53 }, stops);
        // The tutorial text starts empty and then walks through messages 1 to 9 in order.
        Assert.Equal(new[] { "" }.Concat(Enumerable.Range(1, 9).Select(i => Lang("TutorialMessage" + i))), texts);
        Assert.True(!gc.gameOver && DataUtil.GetTutorial() == 1);
        TestHost.Do("wait 1");
        Assert.True(!TestHost.Script<GameController>().isTutorial && Active("MainMenu"));

        // The tutorial can be started again from the menu.
        TestHost.Do("press TotorialPress", "wait 0.5");
        Assert.True(TestHost.Script<GameController>().isTutorial && Active("TutorialResetButton"));
    }
}
