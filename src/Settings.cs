using UnityEngine;

/// <summary>
/// Inspector switches for a scene: which selection panels the menu uses, level locks, the timer
/// and the single sprite and font modes. The menu and the gameplay scene each hold one.
/// </summary>
public class Settings : MonoBehaviour
{
    public static Settings instance;

    public bool UseCarSelection;
    public bool UseModeSelection;
    public bool LockLevels;
    public bool SingleSpriteMode;
    public bool SingleFontMode;
    public bool UseTime;
    public int TotalLevels;

    [Header("Single Sprite And Font Modes")]
    public Sprite SingleSprite;
    public Font SingleFont;

    /// <summary>
    /// The scene's Settings, found again when the one set in Awake is gone after a scene load.
    /// </summary>
    public static Settings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Settings>();
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }
}
