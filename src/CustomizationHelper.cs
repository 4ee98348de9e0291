using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Applies the single sprite and single font modes of Settings to the whole "UI" canvas.
/// </summary>
public class CustomizationHelper : MonoBehaviour
{
    public static CustomizationHelper Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Every button image under the canvas, inactive panels included, gets the Settings sprite.
    /// </summary>
    public void SetSingleSprite()
    {
        foreach (Button button in GameObject.FindGameObjectWithTag("UI").GetComponentsInChildren<Button>(true))
        {
            if (button.GetComponent<Image>())
            {
                button.GetComponent<Image>().sprite = Settings.Instance.SingleSprite;
            }
        }
    }

    /// <summary>
    /// Every text under the canvas, inactive panels included, gets the Settings font.
    /// </summary>
    public void SetSingleFont()
    {
        foreach (Text text in GameObject.FindGameObjectWithTag("UI").GetComponentsInChildren<Text>(true))
        {
            text.font = Settings.Instance.SingleFont;
        }
    }
}
