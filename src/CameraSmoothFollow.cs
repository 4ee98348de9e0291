/*
 * Third-person camera for the object tagged "Player". Each LateUpdate it picks a point above and
 * behind the target, or in front when followBehind is false, and pulls that point in when a ray
 * cast backward hits an object tagged "Clip". It then eases toward the point and looks at the
 * target. Height and distance start from PlayerPrefs, defaulting to 3.2 and 5.0, and ChangeValue
 * saves them only after SetSliderValue has set useSlider.
 */
using UnityEngine;

public class CameraSmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 6.0f;
    public float height = 6.0f;
    public float damping = 5.0f;
    public bool smoothRotation = true;
    public bool followBehind = true;
    public float rotationDamping = 10.0f;


    [SerializeField]
    private float bumperCameraHeight = 1f;
    [SerializeField]
    private float bumperDistanceCheck = 2.5f;
    [SerializeField]
    private Vector3 bumperRayOffset;
    public UnityEngine.UI.Slider _Height;
    public UnityEngine.UI.Slider _Distance;
    public bool useSlider;
    public UnityEngine.UI.Toggle _ShowToggle;

    void Start()
    {
        // Start throws if no object is tagged "Player".
        target = GameObject.FindGameObjectWithTag("Player").transform;
        // If ChangeValue is wired to the sliders, setting their values here calls it while
        // useSlider is still false, so the restored values are not written back.
        _Height.value = PlayerPrefs.GetFloat("Height", 3.2f);
        _Distance.value = PlayerPrefs.GetFloat("Distance", 5.0f);
        distance = _Distance.value;
        height = _Height.value;

    }
    public void ToogleState()
    {
        if (followBehind)
        {
            followBehind = false;
            // The toggle shows on while the camera is in front of the target.
            _ShowToggle.isOn = true;
        }
        else
        {
            _ShowToggle.isOn = false;
            followBehind = true;
        }
    }
    void LateUpdate()
    {
        Vector3 wantedPosition;

        if (followBehind)
        {
            // The point is in the target's local space; with height 3.2 and distance 5 it lies 3.2
            // up and 5 back along the target's axes, scaled by its scale.
            wantedPosition = target.TransformPoint(0, height, -distance);
        }
        else
        {
            wantedPosition = target.TransformPoint(0, height, distance);
        }
        RaycastHit hit;


        // The ray always points backward from bumperRayOffset, even when the camera sits in front,
        // and only a "Clip"-tagged hit within bumperDistanceCheck counts.
        Vector3 castDirection = target.transform.TransformDirection(-1 * Vector3.forward);
        if (Physics.Raycast(target.TransformPoint(bumperRayOffset), castDirection, out hit, bumperDistanceCheck) && hit.transform != target && hit.transform.tag == "Clip")
        {
            wantedPosition.x = hit.point.x;
            wantedPosition.z = hit.point.z;
            // X and z snap to the hit point, while y eases toward bumperCameraHeight above the
            // hit.
            wantedPosition.y = Mathf.Lerp(hit.point.y + bumperCameraHeight, wantedPosition.y, Time.deltaTime * damping);
        }

        // Damping 5 at a deltaTime of 0.016 covers about 8% of the gap each frame.
        transform.position = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * damping);

        // Passing target.up makes the camera roll along with the target.
        transform.LookAt(new Vector3(target.position.x, target.position.y, target.position.z), target.up);
    }
    public void SetSliderValue()
    {
        useSlider = true;
    }
    public void ChangeValue()
    {
        distance = _Distance.value;
        height = _Height.value;
        if(useSlider)
        {
            PlayerPrefs.SetFloat("Height", height);
            PlayerPrefs.SetFloat("Distance", distance);
        }

    }

}
