/*
 * Moves a yellow highlight around four sprites, the one on this object and those on its first
 * three children, one at a time and without end. Each step waits GamePlay.instance.Duration
 * seconds, read again at every step, and then name-based Invoke chains One, Two, Three, Four and
 * back to One. The object needs at least three children that each have a SpriteRenderer.
 */
using UnityEngine;

public class ArrowHighlight : MonoBehaviour {

    private Color GlowColor;
	void Start () {
        GlowColor = Color.yellow;
        NormalColor();
        Invoke("One", GamePlay.instance.Duration);
	}
	
    void One()
    {
        NormalColor();
        transform.GetComponent<SpriteRenderer>().color = GlowColor;
        Invoke("Two", GamePlay.instance.Duration);
    }
    void Two()
    {
        NormalColor();
        transform.GetChild(0).GetComponent<SpriteRenderer>().color = GlowColor;
        Invoke("Three", GamePlay.instance.Duration);

    }
    void Three()
    {
        NormalColor();
        transform.GetChild(1).GetComponent<SpriteRenderer>().color = GlowColor;
        Invoke("Four", GamePlay.instance.Duration);


    }
    void Four()
    {
        NormalColor();
        transform.GetChild(2).GetComponent<SpriteRenderer>().color = GlowColor;
        Invoke("One", GamePlay.instance.Duration);

    }
    /// <summary>
    /// Resets all four sprites to white before each step lights one, so exactly one stays yellow at
    /// a time.
    /// </summary>
    void NormalColor()
    {
        transform.GetComponent<SpriteRenderer>().color = Color.white;
        transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.white;
        transform.GetChild(1).GetComponent<SpriteRenderer>().color = Color.white;
        transform.GetChild(2).GetComponent<SpriteRenderer>().color = Color.white;
    }

}
