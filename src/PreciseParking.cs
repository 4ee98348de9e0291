/*
 * Scores how well the player's car, whose root name contains "SelectionObjects", is parked inside
 * this trigger. While the car stays inside, closeness and heading alignment each map to 0–1 and
 * are summed into the slider. Once the sum reaches 1.5 and speed is 8 or less, the level finish is
 * scheduled and the trigger is switched off.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreciseParking : MonoBehaviour
{
    public Slider Parking;
    public RCC_CarControllerV3 script;
    public Rigidbody rb;
    float minDistance = 4f, minDot = .85f;
    void Start()
    {
        script = GameObject.FindGameObjectWithTag("Player").GetComponent<RCC_CarControllerV3>();
        rb = script.GetComponent<Rigidbody>();

    }
    private void OnTriggerStay(Collider other)
    {
        if (other.transform.root.name.Contains("SelectionObjects"))
        {
            Vector3 d = other.transform.position - transform.position;
            float distance = d.magnitude;

            Parking.gameObject.SetActive(true);
            float dot = Vector3.Dot(other.transform.forward, transform.forward);
            dot = Mathf.Abs(dot);
            // The range is reversed, so closer scores higher: distance 0 gives 1, 2 gives 0.5, and
            // 4 or more gives 0.
            float f1 = Mathf.InverseLerp(minDistance, 0, distance);
            // Abs makes a car facing backwards count as aligned. A dot of 0.85 gives 0, 0.925
            // gives 0.5, and 1 gives 1.
            float f2 = Mathf.InverseLerp(minDot, 1f, dot);

            // Example: distance 1 gives f1 = 0.75, and dot 0.97 gives f2 = 0.8, so the sum of 1.55
            // passes.
            Parking.value = f1 + f2;
            if (Parking.value >= 1.5f)
            {
                if (rb.velocity.magnitude <= 8)
                {
                    // The finish is scheduled only while neither the Complete nor the Fail panel
                    // is showing.
                    if (!GameObject.FindGameObjectWithTag("UI").transform.Find("Complete").gameObject.activeInHierarchy && !GameObject.FindGameObjectWithTag("UI").transform.Find("Fail").gameObject.activeInHierarchy)
                    {
                        FindObjectOfType<RCC_CameraOrbit>().enabled = true;
                        Invoke("FinishLevel", 2f);
                        script.GetComponent<Rigidbody>().drag = 8;
                    }
                    // Disabling the collider stops further OnTriggerStay calls, so the check
                    // cannot schedule FinishLevel again.
                    transform.GetComponent<Collider>().enabled = false;

                }
            }
        }

    }
    void FinishLevel()
    {
        FindObjectOfType<RCC_CameraOrbit>().xSpeed = 0f; FindObjectOfType<RCC_CameraOrbit>().ySpeed = 0f; script.FinishLevel();
    }
    void OnTriggerExit(Collider other)
    {
        if (other.transform.root.name.Contains("SelectionObjects"))
        {
            // Leaving the trigger zeroes the score and hides the Reverse hint, if a Direction
            // object exists.
            Parking.value = 0;
            if (GameObject.FindGameObjectWithTag("Direction"))
            {
                GameObject.FindGameObjectWithTag("Direction").transform.Find("Reverse").gameObject.SetActive(false);
            }

        }
    }
}
