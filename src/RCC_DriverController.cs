using UnityEngine;

/// <summary>
/// Turns car state into driver animation inputs.
/// </summary>
public class RCC_DriverController : MonoBehaviour
{
    private RCC_CarControllerV3 carController;               // Main RC Car system.
    private Rigidbody carRigid;                              // Main car rigid.
    public float accelerateInput;                            // 0f to 1f.
    public float steerInput;                                 // -1f to 1f.
    public float directionInput;                             // Steering input for AI's motion.
    public bool reversing;                                   // Is vehicle reversing now?
    /// <summary>
    /// This class only sets it to 1 and clamps it.
    /// </summary>
    public float impactInput;                                // 0f to 1f.
    /// <summary>
    /// Held at 1 while a gear change is in progress, then falls to 0 over 0.2 s (5 per second).
    /// </summary>
    public float gearInput;                                  // 0f to 1f. It's for visually controlling the gear stick.

    // Use this for initialization
    void Start()
    {

        // Getting RCC_CarControllerV3 and Rigidbody.
        carController = GetComponent<RCC_CarControllerV3>();
        // Both components must be on this same object, because Update reads carController every
        // frame.
        carRigid = GetComponent<Rigidbody>();

    }

    // Update is called once per frame
    void Update()
    {

        // Setting gas input as accelerateInput.
        accelerateInput = carController.gasInput;

        // Clamping impact input.
        if (impactInput < 0f)
            impactInput = 0f;
        if (impactInput > 1f)
            impactInput = 1f;

        // Handling gear input.
        if (carController.changingGear)
            gearInput = 1f;
        else
            gearInput -= Time.deltaTime * 5f;

        // Clamping gear input.
        if (gearInput < 0f)
            gearInput = 0f;
        if (gearInput > 1f)
            gearInput = 1f;

    }

    /// <summary>
    /// Hits with a relative speed under 2.5 leave impactInput unchanged.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {

        // Checking that the impact is highly enough.
        if (col.relativeVelocity.magnitude < 2.5f)
            return;

        // Setting impact input.
        impactInput = 1f;

    }

}
