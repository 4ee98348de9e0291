using UnityEngine;

/// <summary>
/// Holds inspector-set colours and a centre object, with no behaviour of its own.
/// </summary>
public class CameraManager : MonoBehaviour {

    public Color _Active;
    public Color _Disable;
    public GameObject _Centre;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
