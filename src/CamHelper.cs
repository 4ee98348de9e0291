/*
 * UI hooks for an RCC_Camera: ToogleState flips cameraSwitchCount between 0 and 2, and ChangeValue
 * copies the two sliders into the camera's distance and height.
 */
using UnityEngine;

public class CamHelper : MonoBehaviour {


    public RCC_Camera cam;

    public UnityEngine.UI.Slider _Height;
    public UnityEngine.UI.Slider _Distance;
    public UnityEngine.UI.Toggle _ShowToggle;

	// Use this for initialization
	void Start () {
		
	}
    
    public void ToogleState()
    {
        // Every value other than 0, not only 2, is reset to 0.
        if(cam.cameraSwitchCount == 0)
        {
            cam.cameraSwitchCount = 2;
            
        }
        else
        {
            cam.cameraSwitchCount = 0;
           
        }
    }

	void LateUpdate () {
		
	}
    public void ChangeValue()
    {
        cam.distance = _Distance.value;
        cam.height = _Height.value;
        
    }

}
