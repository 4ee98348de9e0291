/*
 * Each LateUpdate, copies the pressing flag of the RCC_UIController on this object into
 * BrakeLight.Instance, switching the lights on while it is pressed and off otherwise.
 */
using UnityEngine;

public class BrakeLightControl : MonoBehaviour {

	void LateUpdate () {
		if(GetComponent<RCC_UIController>().pressing)
        {
            BrakeLight.Instance.LightsOn();
        }
        else 
        {
            BrakeLight.Instance.LightsOff();
        }
	}

  
}
