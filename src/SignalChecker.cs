/*
 * Checks the player car inside a signal trigger by this object's name. "SignalOn" always counts a
 * violation. "Signal" counts one unless a "Face" trigger first set GamePlay.RightDirection.
 */
using UnityEngine;

public class SignalChecker : MonoBehaviour
{
    private void OnTriggerStay(Collider other)
    {
        if (other.transform.root.name.Contains("SelectionObjects"))
        {
            if (transform.name == "SignalOn")
            {
                GamePlay.instance.EnableDangerIndicator();
                GamePlay.instance.TrafficSignalViolation();
                Invoke("EnableAgain", 4f);
                // Switching the collider off stops the violation repeating on every physics step.
                // EnableAgain turns it back on after 4 seconds.
                GetComponent<BoxCollider>().enabled = false;

            }
            if (transform.name == "Signal" && GamePlay.instance.RightDirection)
            {
                print("Path Is Open");
                // While the car stays inside, this is scheduled on each step. RightDirection
                // clears 4 seconds after the first call.
                Invoke("ResetState", 4f);
            }
            if (transform.name.Contains("Face"))
            {
                GamePlay.instance.RightDirection = true;
            }
            if (transform.name == "Signal" && !GamePlay.instance.RightDirection)
            {
                GamePlay.instance.EnableDangerIndicator();
                GamePlay.instance.TrafficSignalViolation();
                Invoke("EnableAgain", 4f);
                GetComponent<BoxCollider>().enabled = false;
            }
        }

    }
    void EnableAgain()
    {
        GetComponent<BoxCollider>().enabled = true;
    }
    void ResetState()
    {
        GamePlay.instance.RightDirection = false;
    }
}
