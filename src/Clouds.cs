/*
 * Scrolls this cloud left at a random speed along a row whose y is 7, 8 or 9. Once x passes -14,
 * it spawns a random prefab from _preClouds at the right edge and destroys itself. _preClouds must
 * hold at least one prefab.
 */
using UnityEngine;

public class Clouds : MonoBehaviour
{
    public GameObject _Cloud;
    private int _cloudYPos;
    private float _cloudXPos = 20;
    private float _cloudSpeed = 0.1f;
    private Vector2 _cloudPos;
    public GameObject[] _preClouds;
    private int _randomNR;
    // Start is called before the first frame update
    void Start()
    {
        _Cloud = this.gameObject;
        _cloudYPos = Random.Range(7, 10);
        _cloudSpeed = Random.Range(0.01f, 0.1f);
    }

    // Update is called once per frame
    void Update()
    {
        
        _cloudXPos += - _cloudSpeed;
        _cloudPos = new Vector2(_cloudXPos, _cloudYPos);
        _Cloud.transform.position = _cloudPos;
        
        if (_cloudXPos < -14)
        {
            _randomNR = Random.Range(0, _preClouds.Length);
            Instantiate(_preClouds[_randomNR], new Vector3(20, 8, 0), Quaternion.identity);
            Destroy(this.gameObject);
        }
    }
}
