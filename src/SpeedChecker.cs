using UnityEngine;

/// <summary>
/// Speed-limit zone. While the player's car stays in it faster than speedLimit km/h it raises the
/// danger meter and shows the speed warning.
/// </summary>
public class SpeedChecker : MonoBehaviour
{
    /// <summary>
    /// Set by GamePlay for each level, in km/h.
    /// </summary>
    public static int speedLimit;

    private void OnTriggerStay(Collider other)
    {
        if (other.transform.root.name.Contains("SelectionObjects"))
        {
            if (other.GetComponentInParent<RCC_CarControllerV3>().speed > speedLimit)
            {
                GamePlay.instance.EnableDangerIndicator();
                GamePlay.instance.ShowSpeedViolation();
                // The collider is off for 4 s so a single overspeed counts once.
                Invoke("EnableAgain", 4f);
                GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    void EnableAgain()
    {
        GetComponent<BoxCollider>().enabled = true;
    }
}
