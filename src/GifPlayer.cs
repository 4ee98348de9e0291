/*
 * Animates a UI Image by cycling through a sprite array, showing each frame for Delay seconds and
 * wrapping back to the first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GifPlayer : MonoBehaviour
{
    public Sprite[] TargetImages;
    public Image _TargetScreen;
    /// <summary>
    /// Kept across disable and enable, so the animation resumes from its last frame.
    /// </summary>
    int index = 0;
    [Range(0.3f, 1)]
    public float Delay=0.5f;
    void OnEnable()
    {
        // Prevents two frame loops running together after re-enabling.
        StopAllCoroutines();
        StartCoroutine(Player());

    }
    IEnumerator Player()
    {
        _TargetScreen.sprite = TargetImages[index];
        yield return new WaitForSeconds(Delay);
        index++;
        if(index>=TargetImages.Length)
        {
            index = 0;
        }
        // Each frame schedules a new coroutine; with three sprites index runs 0, 1, 2, 0.
        StartCoroutine(Player());
    }
}
