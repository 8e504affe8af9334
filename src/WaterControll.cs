/*
 * Moves the water up and down with microphone loudness. Each frame it reads MicControl.loudness
 * from the "MicController" object and scales it by _micSensitivity. It then takes the average of
 * the last _smoothArraySize samples and places the water at x -5, y = average - 7.5.
 */
using UnityEngine;

public class WaterControll : MonoBehaviour
{
    public GameObject _micController;
    public GameObject _water;
        public Vector2 _waterPos;
        [Range(5, 15)]public float _micSensitivity = 10;
        public float _waterYPos;
        public float _loudness;
        public float _smoothAverage;
        public int _smoothArraySize = 10;
        public float[] _smoothArray;
    void Start()
    {
        _micController = GameObject.Find("MicController");
        _water = GameObject.FindGameObjectWithTag("Water");
        // The array size is fixed here, so it must be at least 1 and later changes to
        // _smoothArraySize have no effect.
        _smoothArray = new float[_smoothArraySize];
    }

    void Update()
    {
        _loudness = _micController.GetComponent<MicControl>().loudness * _micSensitivity;
        WaterTracking();
        _waterYPos = _smoothAverage;
        _waterPos = new Vector2(-5, _waterYPos - 7.5f);
        _water.transform.position = _waterPos;
    }    
    
    void WaterTracking() {
            // The loop shifts from the end so no value is overwritten before it is copied. The
            // oldest sample is dropped and slot 0 takes the new loudness. With size 10 and an
            // empty history, a loudness of 2 averages to 0.2, putting the water at -7.3.
            for(int i = _smoothArray.Length-1; i >= 1; i--){
                PushThingsFurtherBackInTheArray(i);
            }
        UpdateIndexNumberZero();
        AverageThatShit();
    }

    void PushThingsFurtherBackInTheArray(int id) {
        if (id > 0) {
            _smoothArray[id] = _smoothArray[id-1];
        }
    }

    void UpdateIndexNumberZero() {
        _smoothArray[0] = _loudness;
    }

    float AverageThatShit() {
        var sum = 0f;
        for (var i = 0; i < _smoothArray.Length; i++) {
            sum += _smoothArray[i];
        }
        return _smoothAverage = sum / _smoothArray.Length;
    }   
}
