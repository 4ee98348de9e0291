/*
 * Switches the "_ReflectColor" of this renderer's material between the On and Off colours,
 * starting Off. Instance points to whichever BrakeLight ran Awake last.
 */
using UnityEngine;

public class BrakeLight : MonoBehaviour {

    public Color On;
    public Color Off;

    public static BrakeLight Instance;
	// Use this for initialization
	void Awake () {
        Instance = this;
        LightsOff();
    }
    public void LightsOn()
    {
        // sharedMaterial is shared, so every renderer that uses this material changes colour, and
        // in the editor the material asset itself is changed.
        gameObject.GetComponent<Renderer>().sharedMaterial.SetColor("_ReflectColor", On);
    }
    public void LightsOff()
    {
        gameObject.GetComponent<Renderer>().sharedMaterial.SetColor("_ReflectColor", Off);
    }
}
