/*
 * Start-menu actions. Quit exits the application. Starter turns off NewHighScore's menu mode and
 * swaps the menu and last-score objects for the obstacle spawner.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    public GameObject _spawner;
    public GameObject _menu;
    public GameObject _ScoreCounter;
    public GameObject _LastScore;
    public NewHighScore _ScoreScript;

    // Start is called before the first frame update
    void Start()
    {
        _ScoreScript = GameObject.Find("Score Counter").GetComponent<NewHighScore>();
    }

    public void Quit()
    {
        Application.Quit();
    }
    public void Starter()
    {
        _ScoreScript.MenuCheck = false;
        _LastScore.SetActive(false);
        _spawner.SetActive(true);
        _menu.SetActive(false);

    }
}
