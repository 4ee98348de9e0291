using UnityEngine;

public class Skybox : MonoBehaviour
{
    public Material Sky;
    // Start is called before the first frame update
    void Start()
    {
        // Replaces the scene's lighting-settings skybox when this object starts.
        RenderSettings.skybox = Sky;
    }

}
