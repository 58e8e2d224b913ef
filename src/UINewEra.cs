/*
 * Announces a newly reached era. ShowEraImage shows only the matching era picture with its
 * localized name and time, plays a sound and opens the window. CloseWindow then switches the game
 * to that era's world.
 */
using DG.Tweening;
using Evolution;
using UnityEngine;
using UnityEngine.UI;

public class UINewEra : UIBaseWindow
{
    public GameObject[] eraImages;
    public Text eraNameText;
    public Text eraTimeText;

    private int _worldNum;

    public void ShowEraImage(int worldNum)
    {
        _worldNum = worldNum;
        foreach (var e in eraImages)
        {
            e.SetActive(false);
        }
        eraImages[worldNum].SetActive(true);
        // Keys use a 1-based, two-digit number, so world 0 reads "eraname_01" and "eratime_01".
        eraNameText.text = Localizator.GetLoc("eraname_" + (worldNum + 1).ToString("D2"));
        eraTimeText.text = Localizator.GetLoc("eratime_" + (worldNum + 1).ToString("D2"));
        SoundManager.Instance.Play("creature_new");
        
        Show();
    }

    public void CloseWindow()
    {
        if (_worldNum + 1 == 3 || _worldNum + 1 == 4)
        {
            if (!GameController.instance._dataManager.isRateUs)
            {
                Hide();
            }
        }
        // Uses the world index stored by ShowEraImage, so CloseWindow must be called after it.
        GameController.instance.SwitchWorld(_worldNum);
        Hide();
    }
}
