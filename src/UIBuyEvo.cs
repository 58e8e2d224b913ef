/*
 * Builds the creature shop once by cloning a template widget for each creature prefab index from 1
 * up, then refreshes every widget whenever the window opens. Closing the window copies the current
 * unlock flags into the old ones, which the widgets compare to decide whether to show their new
 * marker.
 */
using UnityEngine;
using UnityEngine.UI;
using Evolution;

public class UIBuyEvo : UIBaseWindow
{
    public GameObject shopContainer;
    public UIBuyEvoWidget buyEvoWidget;
    public Text captionText;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        AddWidgets();
    }

	public override void OnEnable()
	{
		// On the first enable this runs before Start has added any widgets; AddWidgets refreshes
		// again afterwards.
		RefreshWidgets();
		base.OnEnable();
	}

    public override void OnDisable()
    {
        System.Array.Copy(GameController.instance._dataManager.creaturesUnlocked, GameController.instance._dataManager.creaturesUnlockedOld, GameController.instance._dataManager.creaturesUnlocked.Length);
        base.OnDisable();
    }

    public void AddWidgets()
    {
        // Index 0 gets no shop entry; each clone gets its level before parenting, and false keeps
        // its layout-local transform.
        for (int i = 1; i < GameController.instance.creaturesPrefab.Length; i++)
        {
            GameObject objWidget = Instantiate(buyEvoWidget.gameObject);
            UIBuyEvoWidget widget = objWidget.GetComponent<UIBuyEvoWidget>();
            widget.evoLevel = i;
            objWidget.transform.SetParent(shopContainer.transform, false);
        }
        RefreshWidgets();
    }

	public void RefreshWidgets()
	{
		// Inactive widgets are included so that rows hidden earlier can switch themselves back on.
		foreach (UIBuyEvoWidget widget in shopContainer.GetComponentsInChildren(typeof(UIBuyEvoWidget), true))
		{
			widget.RefreshWidget();
		}
		if (GameController.instance._dataManager.newCreatureUnlocked)
		{
			// A fresh unlock scrolls to the bottom (normalized 0) once, then the flag is cleared.
			shopContainer.GetComponent<ScrollRect>().verticalNormalizedPosition = 0f;
			GameController.instance._dataManager.newCreatureUnlocked = false;
		}
	}
}
