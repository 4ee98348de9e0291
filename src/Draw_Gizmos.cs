using UnityEngine;

public class Draw_Gizmos : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Editor-only, drawn only while the object is selected.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        // Draw a translucent red cube at the transform position
        Gizmos.color = new Color(1, 0, 0, 0.5f);
        Gizmos.DrawCube(transform.position, new Vector3(1, 1, 1));

    }
	
}
