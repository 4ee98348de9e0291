// Stand-in for the Realistic Car Controller plug-in: the plug-in's part of the car
// (RCC_CarControllerV3, whose game part is src/RCC_CarControllerV3.cs), its cameras, settings and
// UI button. The car does not simulate driving: its speed is read from its Rigidbody, which the
// host moves, and its gas input from the "Gas" control. It has no gearbox.
using UnityEngine;

public partial class RCC_CarControllerV3 : MonoBehaviour
{
    public GameObject chassis;
    public bool canControl = true;
    public bool engineRunning = true;
    public float gasInput;
    public bool changingGear;
    /// <summary>Speed in km/h.</summary>
    public float speed;
    RCC_UIController gasPedal;

    void Start()
    {
        gasPedal = GameObject.FindGameObjectWithTag("GameController")?.transform.Find("Gas")?.GetComponent<RCC_UIController>();
    }

    void Update()
    {
        speed = GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
        gasInput = gasPedal != null && gasPedal.pressing ? 1f : 0f;
    }
}

public class RCC_Camera : MonoBehaviour
{
    public int cameraSwitchCount;
    public float distance = 6f;
    public float height = 2f;
}

public class RCC_CameraOrbit : MonoBehaviour
{
    public float xSpeed = 250f;
    public float ySpeed = 120f;
}

public class RCC_Settings
{
    static RCC_Settings instance;

    public static RCC_Settings Instance => instance ?? (instance = new RCC_Settings());

    public bool useAccelerometerForSteering;
    public bool useSteeringWheelForSteering;
}

public class RCC_UIController : MonoBehaviour
{
    /// <summary>True while the player holds the button down.</summary>
    public bool pressing;
}
