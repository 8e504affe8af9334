/*
 * Moves the player boat relative to the object tagged "Water". Each frame, Update sets the lift
 * from the boat's height above the water, pushes the boat up when it is below the surface, and
 * rocks it from side to side. The trigger callbacks then use that lift and the velocity Update
 * captured. A solid collision saves the score from the "Score Counter" object's NewHighScore to
 * PlayerPrefs and reloads the scene. Start must run first, because every other method uses the
 * references it finds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Rigidbody))]
public class BoatControll : MonoBehaviour
{
    public Rigidbody _rigidbody;
    public float      _buoyancy = 20f;
    private float     _velocity = 5;

    public GameObject _boat;
    public GameObject _water;
    public GameObject _spawner;
    public GameObject _menu;
        public Vector3 _speed;
        public bool    _right;
        public int     _time;
        public int     _subTime;
        public int     _HighScore;
        public NewHighScore _ScoreScript;

    void Start()
    {
        _boat      = GameObject.FindGameObjectWithTag("Boat");
        _water     = GameObject.FindGameObjectWithTag("Water");
        _rigidbody = _boat.GetComponent<Rigidbody>();
        _HighScore = PlayerPrefs.GetInt("highscore");
        _ScoreScript = GameObject.Find("Score Counter").GetComponent<NewHighScore>();
    }

    void Update()
    {
        _speed = _rigidbody.velocity;
        // The ratio reaches 12 only when the height is between -0.1 and about 0.73. For example, a
        // height of 0.4 gives 10 / 0.5 = 20. Below -0.1 the ratio is negative, so _buoyancy keeps
        // its previous value.
        if (10 / (_boat.transform.position.y - _water.transform.position.y + 0.1f) >= 12)
        {
            _buoyancy = 10 / (_boat.transform.position.y - _water.transform.position.y + 0.1f);
        }

        if (_boat.transform.position.y < _water.transform.position.y)
        {
            // The upward speed is twice the depth, but never less than 7. A depth of 5 gives 10,
            // and a depth of 2 gives 7.
            if (-(_boat.transform.position.y - _water.transform.position.y) * 2 > 7)
            {
                _velocity = -(_boat.transform.position.y - _water.transform.position.y) * 2;
            }
            else
            {
                _velocity = 7;
            }
            _rigidbody.velocity = transform.up * _velocity;
        }
            // rotation.z is the quaternion component, so the boat tilts between about -0.1 and
            // 0.1, turning 0.25 degrees each frame.
            if (_boat.transform.rotation.z <= (-0.1f))
            {
                _right = true;
            }
            if (_boat.transform.rotation.z > 0.1f)
            {
                _right = false;
            }
            if (_right)
            {   
                _boat.transform.Rotate(Vector3.forward / 4f);
            }
            else
            {
                _boat.transform.Rotate(Vector3.forward / -4f);
            }
    }

    void OnTriggerEnter(Collider other)
    {
        _rigidbody.AddForce(-_speed * 40f);
    }

    void OnTriggerStay(Collider other)
    {
        if (_boat.transform.position.y > _water.transform.position.y)
        {
            _rigidbody.AddForce(transform.up * _buoyancy);
        }
    }
    
    void OnCollisionEnter()
    {
        if (_ScoreScript.CurrentScore > _HighScore)
        {
            PlayerPrefs.SetInt("highscore", _ScoreScript.CurrentScore);
            
        }
        PlayerPrefs.SetInt("LastScore", _ScoreScript.CurrentScore);
        PlayerPrefs.Save();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        Destroy(gameObject);
    }

    void FixedUpdate()
    {
        // _time rises by one every 51 fixed steps: 50 steps count _subTime down, then one step
        // resets it.
        if (_subTime > 0) {
            _subTime -= 1;
        }
        else if (_subTime <= 0) { 
            _time += 1;
            _subTime = 50;
        }
    }
}
