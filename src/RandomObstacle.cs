/*
 * Spawns obstacles at x = 20 at random intervals that shorten over time. A sliding random window
 * balances high obstacles against low ones.
 */
using UnityEngine;

public class RandomObstacle : MonoBehaviour
{
    public float MaxTime =7;
    public float MinTime = 3;
    public float SpawnTimer = 3;
    public int RandomCheck;
    public int MinRandom;
    public int MaxRandom = 10;
    public Transform Boat;
    public Transform[] LowObstacle;  
    public Transform HighObstacle;
    public float yPosition;
    public float zPosition;
    public int ArrayElement;
    public bool spawnerCheck;

    // Update is called once per frame
    void Update()
    {
        SpawnTimer -= Time.deltaTime;
        
        // MaxTime falls from 7 to 3 over about 2,667 frames, and MinTime falls from 3 to 2 over
        // about 1,429 frames.
        if (MaxTime > 3)
        {
            MaxTime -= 0.0015f;
        }
        else
        {
            MaxTime = 3;
        }

        if (MinTime > 2)
        {
            MinTime -= 0.0007f;
        }
        else
        {
            MinTime = 2;
        }

        if (SpawnTimer <= 0)
        {
            spawnerCheck = true;
            SpawnTimer = Random.Range(MinTime, MaxTime);
        }
        if (spawnerCheck)
        {
            // The window always spans 10 integers, because the maximum is exclusive. It starts at
            // 0..9, giving 5 of 10 values at 5 or above for a high obstacle. Each high spawn
            // shifts it down, making the next spawn more likely low, and each low spawn shifts it
            // up.
            RandomCheck = Random.Range(MinRandom, MaxRandom);
            if (RandomCheck >= 5)
            {
                yPosition = Random.Range(6.5f, 9);
                Instantiate(HighObstacle, new Vector3(20, yPosition, 3), Quaternion.identity);
                MinRandom = MinRandom - 1;
                MaxRandom = MaxRandom - 1;
            }
            else if (RandomCheck < 5)
            { 
                // LowObstacle needs at least five entries. Each index has its own height and
                // depth, and index 4 is also turned 180 degrees.
                ArrayElement = Random.Range(0, 5);
                if (ArrayElement == 0)
                {
                    yPosition = -7;
                    zPosition = 0;
                }
                else if (ArrayElement == 3)
                {
                    yPosition = -4.5f;
                    zPosition = 0;
                }
                else if (ArrayElement == 4)
                {
                    yPosition = -5.3f;
                    zPosition = 2.5f;
                }
                else 
                {
                    yPosition = -5;
                    zPosition = 0;
                }
                Transform Pillar = Instantiate(LowObstacle[ArrayElement], new Vector3(20, yPosition, zPosition), Quaternion.identity);
                if (ArrayElement == 4)
                {
                    Pillar.transform.localRotation = Quaternion.Euler(0, 180, 0);
                }
                MinRandom = MinRandom + 1;
                MaxRandom = MaxRandom + 1; 
            }
            spawnerCheck = false;
        }
        // Limits how far the window drifts. -3..6 gives a 2-in-10 high chance, and 3..12 gives 8
        // in 10.
        if (MaxRandom <= 6)
        {
            MinRandom = -3;
            MaxRandom = 7; 
        }
        else if (MaxRandom >= 14)
        {
            MinRandom = 3;
            MaxRandom = 13; 
        }
    }
}
