// Stand-in for the Simple Waypoint System plug-in: splineMove and navMove move their object along
// its waypoints at its speed, looping, and can be paused, resumed and sped up or down.
using UnityEngine;

namespace SWS
{
    public class splineMove : WaypointMover { }

    public class navMove : WaypointMover { }

    public class WaypointMover : MonoBehaviour
    {
        public Vector3[] waypoints = new Vector3[0];
        public float speed = 4f;
        int next;
        bool paused;

        void Update()
        {
            if (paused || waypoints.Length == 0) return;
            Vector3 target = waypoints[next];
            Vector3 gap = target - transform.position;
            float step = speed * Time.deltaTime;
            if (gap.magnitude <= step)
            {
                transform.position = target;
                next = (next + 1) % waypoints.Length;
            }
            else
            {
                transform.position += gap.normalized * step;
                transform.LookAt(target, Vector3.up);
            }
        }

        /// <summary>Stops until Resume (the game passes -1, no set time).</summary>
        public void Pause(float seconds)
        {
            paused = true;
        }

        public void Resume()
        {
            paused = false;
        }

        public void ChangeSpeed(float value)
        {
            speed = value;
        }
    }
}
