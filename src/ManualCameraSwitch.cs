using UnityEngine;

/// <summary>
/// References and funtions for ManualCameraCHange
/// </summary>
public class ManualCameraSwitch : MonoBehaviour
{
    /// <summary>
    /// These public fields are set in the Inspector; the class never looks them up itself.
    /// </summary>
    public GameObject GearD;
    public GameObject GearR;
    public UnityEngine.UI.Scrollbar bar;

    public void OnChange()
    {
    }
}
