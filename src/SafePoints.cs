/*
 * Keeps a respawn point for this object. Start places a first SafePoint copy under Parent.
 * GetHitInfo then reruns every 5 seconds and may add a newer point. Reset moves the object back to
 * the latest point.
 */
using UnityEngine;

public class SafePoints : MonoBehaviour
{
    public GameObject Parent;
    public GameObject SafePoint;
    public GameObject LastPlaced;
    public Collider[] HitInfo;

    // Start is called before the first frame update
    void Start()
    {
        // Placed unconditionally, so LastPlaced is set before Reset can use it.
        LastPlaced = Instantiate(SafePoint, transform.position, transform.rotation, Parent.transform);
        GetHitInfo();

    }
    void GetHitInfo()
    {
        ExtDebug.DrawBox(transform.position, new Vector3(2, 5, 2.7f), transform.rotation, Color.red);
        // OverlapBox takes half-extents, so the tested box spans 4 by 1 by 5.4 units.
        HitInfo = Physics.OverlapBox(transform.position, new Vector3(2, 0.5f, 2.7f), transform.rotation
        );

        // Every branch breaks, so only the first collider is looked at. Enemy or Clip there means
        // nothing is placed, and no overlap at all also places nothing.
        foreach (Collider col in HitInfo)
        {

            if (col.tag == "Enemy" || col.tag == "Clip")
            {
                break;
            }
            GameObject SafeSpot = Instantiate(SafePoint, transform.position, transform.rotation, Parent.transform);
            // A new point is kept only if its position differs from the last one. Otherwise it is
            // destroyed.
            if (!SafeSpot.transform.position.Equals(LastPlaced.transform.position))
            {
                LastPlaced = SafeSpot;
                break;
            }
            else
            {
                Destroy(SafeSpot);
                break;
            }
        }
        // The method reschedules itself until CancelAllInvoke stops it.
        Invoke(nameof(GetHitInfo), 5f);
    }
    public void Reset()
    {
        transform.position = LastPlaced.transform.position;
        transform.rotation = LastPlaced.transform.rotation;
        GetComponent<Rigidbody>().isKinematic = false;
        // A drag of 100 briefly halts the body, and Slow restores 0.05 after one second.
        GetComponent<Rigidbody>().drag = 100;
        print("Reset");

        GameObject.FindGameObjectWithTag("UI").transform.Find("Continue").gameObject.SetActive(false);
        Invoke(nameof(Slow), 1f);
    }
    void Slow()
    {
        GetComponent<Rigidbody>().drag = .05f;
    }

    public void RewardedVideo()
    {

    }

    public void CancelAllInvoke()
    {
        CancelInvoke();
    }
}
