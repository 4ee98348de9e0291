using UnityEngine;

/// <summary>
/// Turns an AI car's wheels about their axles in step with the speed AI gives it.
/// </summary>
public class WheelRotation : MonoBehaviour
{
    public float Speed;
    public Transform[] Wheels;

    void Update()
    {
        foreach (Transform wheel in Wheels)
        {
            wheel.Rotate(Speed * 360f * Time.deltaTime, 0, 0);
        }
    }
}
