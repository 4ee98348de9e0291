using UnityEngine;

public class PoliceCar : MonoBehaviour
{
    public Transform[] objects;
    public Transform target;
    public GameObject ClosestObj;
    public float dist;
    public int index;
    void Start()
    {
        // The scene needs an object tagged Player when this starts.
        target = GameObject.FindGameObjectWithTag("Player").transform;
        Closest();

    }

    /// <summary>
    /// Activates the entry of objects nearest the player. objects must not be empty, or nothing
    /// is picked and SetActive throws.
    /// </summary>
    void Closest()
    {
        dist = Mathf.Infinity;
        for (int i = 0; i < objects.Length; i++)
        {
            float distance = Vector3.Distance(target.position, objects[i].position);

            if (distance < dist)
            {

                ClosestObj = objects[i].gameObject;
                dist = distance;
                index = i;
            }

        }
        print(dist);
        ClosestObj.SetActive(true);

    }
}
