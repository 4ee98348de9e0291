/*
 * Restores the parent AI's normal speed when colliders leave: right away for one named exactly
 * targetName, one second later for names containing "AI".
 */
using UnityEngine;

public class Sensor : MonoBehaviour
{
    public string targetName;
    public AI script;
    // Start is called before the first frame update
    void Start()
    {
        script = GetComponentInParent<AI>();
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.name.Equals(targetName))
        {
            script.SetNormalSpeed();
        }
        if (col.name.Contains("AI"))
        {
            Invoke("Wait", 1f);
        }
    }
    void Wait()
    {
        script.SetNormalSpeed();
    }
}
