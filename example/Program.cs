// The engine's part: it builds the game's scene with the scripts, as the scene file would, registers it so
// that a crash reloads it, and runs the frame loop. Arguments: SECONDS; MIC_WAV names the microphone's WAV.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

int seconds = args.Length > 0 ? int.Parse(args[0]) : 30, frame = 0, builds = 0;
Menu menu = null;
NewHighScore score = null;
GameObject boat = null, water = null;

SceneManager.Register("Game", () =>
{
    (builds, frame) = (builds + 1, 0);
    boat = new GameObject("Boat") { tag = "Boat" };
    boat.transform.position = new Vector3(-5, -7, 0);
    boat.AddComponent<Rigidbody>();
    boat.AddComponent<Collider>().size = new Vector3(3, 1, 2);
    boat.AddComponent<BoatControll>();
    water = new GameObject("Water") { tag = "Water" };
    water.transform.position = new Vector3(-5, -7.5f, 0);
    var surface = water.AddComponent<Collider>();
    (surface.isTrigger, surface.size) = (true, new Vector3(30, 2, 10));
    new GameObject("MicController").AddComponent<MicControl>();
    water.AddComponent<WaterControll>();

    score = new GameObject("Score Counter").AddComponent<NewHighScore>();
    score.ScoreText = new GameObject("Score Text").AddComponent<Text>();
    score.ScoreText2 = new GameObject("Score Text 2").AddComponent<Text>();
    score.LastScoreText = new GameObject("Last Score Text").AddComponent<Text>();

    var spawner = new GameObject("Spawner").AddComponent<RandomObstacle>();
    spawner.gameObject.SetActive(false);
    spawner.Boat = boat.transform;
    // Pillars reach up to -2.5 at most, below a loud voice's water; overhangs hang down to 2.5.
    spawner.LowObstacle = new[] { Obstacle(4), Obstacle(4), Obstacle(4), Obstacle(4), Obstacle(4) };
    spawner.HighObstacle = Obstacle(8);
    spawner.HighObstacle.gameObject.AddComponent<RotationTest>();

    menu = new GameObject("Menu").AddComponent<Menu>();
    (menu._spawner, menu._menu, menu._ScoreCounter) = (spawner.gameObject, menu.gameObject, score.gameObject);
    menu._LastScore = score.LastScoreText.gameObject;

    var clouds = new GameObject[3];
    for (int i = 0; i < clouds.Length; i++)
    {
        clouds[i] = new GameObject("Cloud " + i);
        clouds[i].SetActive(false);
        clouds[i].AddComponent<Clouds>()._preClouds = clouds;
    }
    new GameObject("Cloud").AddComponent<Clouds>()._preClouds = clouds;
});

Transform Obstacle(float height)
{
    var prefab = new GameObject("Obstacle");
    prefab.SetActive(false);
    prefab.AddComponent<Collider>().size = new Vector3(1, height, 10);
    prefab.AddComponent<LeftMovementControl>().Thing = prefab.transform;
    prefab.AddComponent<ObjectDelete>();
    return prefab.transform;
}

SceneManager.LoadScene("Game");
// A scene is built at the end of a frame; its own first frame ends at the second call after that.
Engine.Run(int.MaxValue, () =>
{
    if (++frame == 2)
    {
        System.Console.WriteLine(score.ScoreText.text + "   " + score.LastScoreText.text);
        if (builds > 1) menu.Quit();
        else menu.Starter();
    }
    else if (frame % 50 == 2)
    {
        System.Console.WriteLine($"{Time.time:0}s  {score.ScoreText.text}{score.ScoreText2.text}  water {water.transform.position.y:0.00}"
            + $"  boat {boat.transform.position.y:0.00}  obstacles {GameObject.FindObjectsOfType<LeftMovementControl>().Length}");
        if (Time.time >= seconds) menu.Quit();
    }
});
