using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's own part of the car: parking permission, stopping, game over, level completion and
/// checkpoints. The plug-in's part drives the car.
/// </summary>
public partial class RCC_CarControllerV3
{
    /// <summary>
    /// Set by GamePlay for each level: whether the level ends in a parking spot.
    /// </summary>
    public bool CanPark;

    /// <summary>
    /// Stops the car where it is. SafePoints.Reset lets it move again.
    /// </summary>
    public void Freeze()
    {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().isKinematic = true;
    }

    void HideControls()
    {
        if (GameObject.FindGameObjectWithTag("GameController"))
        {
            GameObject.FindGameObjectWithTag("GameController").SetActive(false);
        }
    }

    /// <summary>
    /// The run failed: the car stops and the Continue panel offers a rewarded ad. GamePlay.ResetPos
    /// brings the controls back.
    /// </summary>
    public void GameOverCallback()
    {
        Freeze();
        HideControls();
        GameObject.FindGameObjectWithTag("UI").transform.Find("Continue").gameObject.SetActive(true);
    }

    /// <summary>
    /// The level is complete: shows Complete and saves what it unlocks for the menu.
    /// </summary>
    public void FinishLevel()
    {
        Freeze();
        HideControls();
        GameObject.FindGameObjectWithTag("UI").transform.Find("Complete").gameObject.SetActive(true);
        GameObject.FindGameObjectWithTag("UI").transform.Find("Pause").gameObject.SetActive(false);

        string mode = PlayerPrefs.GetString("Mode");
        int level = int.Parse(PlayerPrefs.GetString("Level", "1"));

        // The menu's lockers open level n on key "Level" + mode + n.
        PlayerPrefs.SetString("Level" + mode + (level + 1), "Unlocked");

        // The cars unlock as the hints in car selection say.
        switch (mode + level)
        {
            case "Easy3": PlayerPrefs.SetString("Vehicle1", "Unlocked"); break;
            case "Easy5": PlayerPrefs.SetString("Vehicle2", "Unlocked"); break;
            case "Medium3": PlayerPrefs.SetString("Vehicle3", "Unlocked"); break;
            case "Medium5": PlayerPrefs.SetString("Vehicle4", "Unlocked"); break;
            case "Career4": PlayerPrefs.SetString("Vehicle5", "Unlocked"); break;
            case "Career10": PlayerPrefs.SetString("Vehicle6", "Unlocked"); break;
        }

        // Easy and Medium have 6 levels and Career 10, as in ModeSystem. The last one opens the next
        // mode and has no Next.
        if (level == (mode == "Career" ? 10 : 6))
        {
            if (mode == "Easy")
            {
                PlayerPrefs.SetString("MediumMode", "Unlocked");
            }
            if (mode == "Medium")
            {
                PlayerPrefs.SetString("CareerMode", "Unlocked");
            }
            GamePlay.instance.hideNextButton();
        }

        // Lets the menu offer the rate dialog on a later start.
        PlayerPrefs.SetString("NotFirst", "Done");
    }

    /// <summary>
    /// Only the current level's first checkpoint counts. Passing it takes it out of the level and
    /// shows the next; after the last one a level without parking is complete.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.name.StartsWith("CheckPoint") && other.transform.parent.GetChild(0) == other.transform)
        {
            PlayerPrefs.SetInt("CheckPoint", PlayerPrefs.GetInt("CheckPoint") - 1);

            // The label reads "left/total"; the total stays.
            Text label = GameObject.FindGameObjectWithTag("Text").GetComponent<Text>();
            label.text = PlayerPrefs.GetInt("CheckPoint") + label.text.Substring(label.text.IndexOf('/'));

            other.transform.parent = null;
            Destroy(other.gameObject);

            if (PlayerPrefs.GetInt("CheckPoint") > 0 || CanPark)
            {
                GamePlay.instance.ActivateNextCheckPoint();
            }
            else
            {
                FinishLevel();
            }
        }
    }
}
