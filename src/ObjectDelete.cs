using UnityEngine;



public class ObjectDelete : MonoBehaviour
{
    float Timer = 7;

    // Update is called once per frame
    void Update()
    {
        // Removes this object 7 seconds after it starts.
        Timer -= Time.deltaTime;
        if (Timer <= 0f) {
            Destroy(this.gameObject);
        }
    }
}
