/*
 * Refreshes every biotank widget under the tanks container, inactive ones included, and then shows
 * the window, so it opens with current data.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIIncubator : UIBaseWindow
{
    public GameObject tanksContainer;


    public void Init()
    {
        var widgets = tanksContainer.GetComponentsInChildren<BiotankWidget>(true);
        foreach (var w in widgets)
        {
            w.RefreshWidget();
        }

        Show();
    }
}
