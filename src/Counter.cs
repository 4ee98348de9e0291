/*
 * Counts down an integer shown in this object's UI Text, one step per call to CounterFunction.
 * Once the text reads 0, the next call hides it and makes the sibling "Close" button clickable;
 * starting from "3", that happens on the fourth call. The text must parse as an int, or int.Parse
 * throws.
 */
using UnityEngine;

public class Counter : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
	
	}

    public void CounterFunction()
    {
        if (int.Parse(GetComponent<UnityEngine.UI.Text>().text) > 0)
        {
            int value = int.Parse(GetComponent<UnityEngine.UI.Text>().text);
            value -= 1;
            GetComponent<UnityEngine.UI.Text>().text = value.ToString();
        }
        else
        {
            GetComponent<UnityEngine.UI.Text>().enabled = false;
            transform.parent.transform.Find("Close").GetComponent<UnityEngine.UI.Button>().interactable = true;
        }
            
    }
}
