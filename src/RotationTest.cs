/*
 * Rocks the object about the world x axis at 10 degrees per second. It reverses every 2 seconds,
 * because the timer of 20 drains at 10 per second, giving a 20-degree swing.
 */
using UnityEngine;

public class RotationTest : MonoBehaviour
{
    public bool check;
    public float timer = 20;

    // Update is called once per frame
    void Update()
    {
        if (!check)
        {
            transform.Rotate(Vector3.right * Time.deltaTime * 10, Space.World);
            timer -= (Time.deltaTime * 10);
            if (timer <= 0f)
            {
                check = true;
            }
        }
        else if(check)
        {
            transform.Rotate(Vector3.right * Time.deltaTime * -10, Space.World);
            timer -= (Time.deltaTime * 10);
            if (timer <= 0f)
            {
                check = false;
            }
        }
        if (timer <= 0f)
        {
            timer = 20;
        }
    }
}
