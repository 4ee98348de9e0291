/*
 * Moves this object toward MapIcon for 8 seconds after Awake, then sets over to stop the movement
 * and calls GamePlay.instance.Busted.
 */
using UnityEngine;

public class Busted : MonoBehaviour {

    public GameObject MapIcon;
    public GameObject Helicopter;
    public float LerpSpeed;
    public bool over;

	// Use this for initialization
	void Awake () {
        Invoke("BustedGameOver", 8);
        over = false;
	}
	
	// Update is called once per frame
	void Update () {
        if(!over)
            transform.position = Vector3.Lerp(transform.position, MapIcon.transform.position, LerpSpeed * Time.deltaTime);
	}

    void BustedGameOver()
    {
        over = true;
        GamePlay.instance.Busted();
    }
}
