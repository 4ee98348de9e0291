/*
 * On any trigger entry, deactivates the whole hierarchy under this object's root, not just this
 * object.
 */
using UnityEngine;

public class Disable_OnHit : MonoBehaviour {

	void OnTriggerEnter (Collider col) {
        transform.root.gameObject.SetActive(false);

	}
	
}
