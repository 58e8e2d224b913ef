/*
 * On each enable, asks every encyclopedia widget under the container, inactive ones included, to
 * refresh its name and lock state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEvoPedia : UIBaseWindow
{
    public GameObject evoContainer;

    public override void OnEnable()
    {
        RefreshWidgets();
        base.OnEnable();
    }
    
    public void RefreshWidgets()
    {
		foreach (UIEvopediaWidget evopediaWidget in evoContainer.GetComponentsInChildren(typeof(UIEvopediaWidget), true))
		{
			evopediaWidget.RefreshWidget();
		}
    }
}
