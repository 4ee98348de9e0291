using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class DataTracker : MonoBehaviour
{

    public static DataTracker GlobalRefrence = null;


    /// <summary>
    /// Lazy lookup that returns null when no DataTracker exists and searches again on every access
    /// until one is found; nothing here keeps the object across scene loads.
    /// </summary>
    public static DataTracker Instance
    {
        get
        {
            if (GlobalRefrence == null)
            {
                GlobalRefrence = GameObject.FindObjectOfType<DataTracker>();
            }
            return GlobalRefrence;
        }
    }


    void Awake()
    {

    }

    public void SelectLevel(string LevelName)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        // Sends the analytics level-start event with the given name and an empty parameter
        // dictionary.
        AnalyticsEvent.LevelStart(LevelName, parameters);
    }

    public void LevelComplete()
    {

    }
}
