/*
 * Tells the player the area is full, filling the localized message with the maximum creature count
 * when the window is enabled.
 */
using DG.Tweening;
using Evolution;
using UnityEngine;
using UnityEngine.UI;

public class UIMessageNoRoom : UIBaseWindow
{
    public Text messageText;


    public override void OnEnable()
    {
        messageText.text = string.Format(Localizator.GetLoc("sys_area_full"), GameController.instance._dataManager.maxCreaturesNum);
        base.OnEnable();
    }
}
