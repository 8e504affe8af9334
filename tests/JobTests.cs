// A test a job, building the objects it needs; one class, so that they run one at a time on the static engine.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each starts with no objects, Time.time at 0,
    /// quit cleared and PlayerPrefs to be read again from PlayerPrefs.txt, which keeps what earlier
    /// tests saved.
    /// </summary>
    public JobTests() => Engine.Reset();

    static NewHighScore ScoreCounter()
    {
        var counter = new GameObject("Score Counter").AddComponent<NewHighScore>();
        counter.ScoreText = counter.gameObject.AddComponent<Text>();
        counter.ScoreText2 = counter.gameObject.AddComponent<Text>();
        // LastScoreText gets its own object so that its activeSelf can be switched and checked
        // apart from the counter's.
        counter.LastScoreText = new GameObject("Last Score").AddComponent<Text>();
        return counter;
    }

    // Over water at 0 whose trigger reaches 1 below and above.
    static BoatControll Boat(float height)
    {
        ScoreCounter();
        var water = new GameObject("Water") { tag = "Water" }.AddComponent<Collider>();
        water.isTrigger = true;
        water.size = new Vector3(30, 2, 10);
        var boat = new GameObject("Boat") { tag = "Boat" };
        boat.transform.position = new Vector3(0, height, 0);
        // A 1 by 1 by 1 box touches the water's trigger while its centre is less than 1.5 from 0:
        // at -1 it does, at -5 and 1.9 it does not.
        boat.AddComponent<Collider>();
        boat.AddComponent<Rigidbody>();
        return boat.AddComponent<BoatControll>();
    }

    [Fact]
    public void MenuShowsTheSavedScores()
    {
        PlayerPrefs.SetInt("highscore", 12);
        PlayerPrefs.SetInt("LastScore", 4);
        var counter = ScoreCounter();
        // One frame sends Start; the two values above are only in memory, set over whatever the
        // file held.
        Engine.Run(1);
        Assert.Equal("Highscore:  12", counter.ScoreText.text + counter.ScoreText2.text);
        Assert.Equal("Previous Score:  4", counter.LastScoreText.text);
    }

    [Fact]
    public void StarterCountsAPointASecondHidesTheMenuAndSwitchesTheSpawnerOn()
    {
        var counter = ScoreCounter();
        var menu = new GameObject("Menu").AddComponent<Menu>();
        (menu._menu, menu._spawner, menu._LastScore) = (menu.gameObject, new GameObject("Spawner"), counter.LastScoreText.gameObject);
        menu._spawner.SetActive(false);
        Engine.Run(1);
        menu.Starter();
        // With the first frame these make 77, so Time.time reaches 1.54 s.
        Engine.Run(76);
        Assert.Equal("Current Score:  2", counter.ScoreText.text + counter.ScoreText2.text);
        Assert.Equal((false, false, true), (menu._menu.activeSelf, menu._LastScore.activeSelf, menu._spawner.activeSelf));
    }

    [Fact]
    public void VoiceRaisesTheSmoothedWaterAndSilenceLeavesIt()
    {
        float WaterAfter(int frames, string path)
        {
            // Reset also puts Time.time back to 0, and the stub microphone's position follows
            // Time.time, so each run hears the file from its start.
            Engine.Reset();
            // Read by the stub microphone when MicControl starts; with null it hears a silent
            // clip.
            Environment.SetEnvironmentVariable("MIC_WAV", path);
            new GameObject("MicController").AddComponent<MicControl>();
            var water = new GameObject("Water") { tag = "Water" };
            water.AddComponent<WaterControll>();
            Engine.Run(frames);
            return water.transform.position.y;
        }
        // Half scale times the sensitivity of 10 is 5: a tenth of it after one frame, all of it after ten.
        Assert.Equal(-7, WaterAfter(1, "loud.wav"), 3);
        Assert.Equal(-2.5f, WaterAfter(20, "loud.wav"), 3);
        Assert.Equal(-7.5f, WaterAfter(20, null));
    }

    [Fact]
    public void TheBoatIsPushedUpUnderTheWaterRocksAndIsBrakedAndLiftedInIt()
    {
        // At twice its depth, but never slower than 7.
        var boat = Boat(-5);
        Engine.Run(1);
        Assert.Equal(10, boat._rigidbody.velocity.y, 1);
        Engine.Reset();
        boat = Boat(-1);
        Engine.Run(1);
        Assert.Equal(7, boat._rigidbody.velocity.y, 3);
        float low = 0, high = 0;
        Engine.Run(400, () =>
        {
            low = Math.Min(low, boat.transform.rotation.z);
            high = Math.Max(high, boat.transform.rotation.z);
        });
        // If the boat turns about z alone, z is the sine of half the tilt, so these bounds mean a
        // swing of about 11.5 to 11.8 degrees each way.
        Assert.InRange(low, -0.103f, -0.1f);
        Assert.InRange(high, 0.1f, 0.103f);

        // Entering at 10.39, it is braked by 40 times the velocity of the frame before and lifted by 20.
        Engine.Reset();
        var body = Boat(1.9f).GetComponent<Rigidbody>();
        // Frame one: gravity gives -10.196 and the box falls to 1.696, still clear (3.39 > 3);
        // frame two: gravity gives -10.392 and at 1.488 it overlaps (2.98 < 3), so the brake and
        // the lift are added once.
        body.velocity = new Vector3(0, -10, 0);
        Engine.Run(2);
        Assert.Equal(-10.392f + 10.196f * 0.8f + 0.4f, body.velocity.y, 2);
    }

    [Fact]
    public void SpawnerSendsHighAndLowObstaclesThatMoveLeftSwingAndGo()
    {
        // Inactive, so the prefab itself neither moves nor is found; its clones are active, as
        // Instantiate copies only the components' fields.
        var prefab = new GameObject("Obstacle");
        prefab.SetActive(false);
        prefab.AddComponent<LeftMovementControl>().Thing = prefab.transform;
        prefab.AddComponent<ObjectDelete>();
        prefab.AddComponent<RotationTest>();
        var spawner = new GameObject("Spawner").AddComponent<RandomObstacle>();
        spawner.HighObstacle = prefab.transform;
        spawner.LowObstacle = new[] { prefab.transform, prefab.transform, prefab.transform, prefab.transform, prefab.transform };
        (spawner.SpawnTimer, spawner.MinRandom, spawner.MaxRandom) = (0, 5, 8);
        Engine.Run(1);
        Assert.Equal((4, 7), (spawner.MinRandom, spawner.MaxRandom));
        // A low one shifts the window up, and reaching 6 resets it to -3..7.
        (spawner.SpawnTimer, spawner.MinRandom, spawner.MaxRandom) = (0, 0, 5);
        Engine.Run(1);
        Assert.Equal((-3, 7), (spawner.MinRandom, spawner.MaxRandom));
        spawner.gameObject.SetActive(false);
        // A clone misses the frame it is made in, so the high one, made first, has moved for 51
        // frames and the low one for 50, which the asserts below expect as 6.12 and 6 left of 20.
        Engine.Run(50);
        // With the prefab and the spawner inactive, only the two clones' transforms are found, in
        // the order they were made.
        var obstacles = GameObject.FindObjectsOfType<Transform>();
        var (high, low) = (obstacles[0].position, obstacles[1].position);
        Assert.Equal(20 - 6 * 1.02f, high.x, 3);
        Assert.InRange(high.y, 6.5f, 9);
        Assert.Equal(20 - 6 * 1f, low.x, 3);
        Assert.InRange(low.y, -7, -4.5f);
        Assert.InRange(obstacles[0].rotation.x, 0.08f, 0.1f);
        Engine.Run(310);
        Assert.Empty(GameObject.FindObjectsOfType<Transform>());
    }

    [Fact]
    public void CloudThatLeavesTheScreenIsReplacedByACloneOfAPrefab()
    {
        var prefabs = new[] { new GameObject("Prefab") };
        prefabs[0].SetActive(false);
        // The prefab's own Clouds holds the array too, so a clone's copied field still points at
        // the prefabs.
        prefabs[0].AddComponent<Clouds>()._preClouds = prefabs;
        var cloud = new GameObject("Cloud").AddComponent<Clouds>();
        cloud._preClouds = prefabs;
        Engine.Run(4000, () =>
        {
            // Find sees only active objects still listed, so the loop stops right after the frame
            // in which the cloud is destroyed, and its last position stays readable.
            if (GameObject.Find("Cloud") == null) Application.Quit();
        });
        Assert.InRange(cloud.transform.position.x, -14.1f, -14);
        var replacement = GameObject.Find("Prefab(Clone)").transform.position;
        Assert.Equal((20, 8), (replacement.x, replacement.y));
    }

    [Fact]
    public void CrashSavesTheBeatenHighScoreAndTheLastScoreAndReloadsTheScene()
    {
        int score = 0, builds = 0;
        SceneManager.Register("Crash", () =>
        {
            builds++;
            Boat(0);
            GameObject.Find("Score Counter").GetComponent<NewHighScore>().CurrentScore = score;
            // A solid default box at 0 overlapping the boat, so the second frame sends
            // OnCollisionEnter.
            new GameObject("Pillar").AddComponent<Collider>();
        });
        (int, int) ScoresAfterCrashWith(int points)
        {
            score = points;
            SceneManager.LoadScene("Crash");
            // The scene is built at the end of frame one, the crash comes in frame two, and the
            // reload it asks for is built at that frame's end, so each call builds twice.
            Engine.Run(2);
            // Reset drops the values in memory, so both reads come from the file and show only
            // what the crash saved.
            Engine.Reset();
            return (PlayerPrefs.GetInt("highscore"), PlayerPrefs.GetInt("LastScore"));
        }
        // Only in memory; it reaches the file only if the crash saves.
        PlayerPrefs.SetInt("highscore", 5);
        Assert.Equal((5, 3), ScoresAfterCrashWith(3));
        Assert.Equal(2, builds);
        Assert.Equal((9, 9), ScoresAfterCrashWith(9));
    }

    [Fact]
    public void QuitEndsTheLoop()
    {
        // Run checks quit before each frame, so with it already set no frame runs and the callback
        // is never called.
        new GameObject("Menu").AddComponent<Menu>().Quit();
        int frames = 0;
        Engine.Run(100, () => frames++);
        Assert.Equal(0, frames);
    }
}
