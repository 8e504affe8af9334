/*
 * Shows the high score and previous score stored in PlayerPrefs while MenuCheck is true. During a
 * run it counts CurrentScore up once per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewHighScore : MonoBehaviour
{
    public int CurrentScore;
    public float ScoreTimer = 0;

    public Text ScoreText;
    public Text ScoreText2;
    public Text LastScoreText;

    public bool MenuCheck = true;

    // Update is called once per frame
    void Update()
    {
        if (!MenuCheck)
        {
            ScoreTimer -= Time.deltaTime;
            // ScoreTimer starts at 0, so the first point is added on the first counted frame and
            // then one more each second.
            if (ScoreTimer <= 0f)
            {
                CurrentScore++;
                ScoreTimer = 1f; 
            }
            ScoreText.text = "Current Score:  ";
            ScoreText2.text = "" + CurrentScore;
        }
        else if (MenuCheck) {
            ScoreText.text = "Highscore:  " + PlayerPrefs.GetInt("highscore");
            ScoreText2.text = "";
            LastScoreText.text = "Previous Score:  " + PlayerPrefs.GetInt("LastScore");
        }
    }
}
