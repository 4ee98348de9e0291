using UnityEngine;

public class SetLayer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Applied in Start, so the object keeps its scene layer until then.
        this.transform.gameObject.layer = 9;
    }

}
