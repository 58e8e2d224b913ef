/*
 * Switches between common and epic upgrade tabs, each a container of purchase widgets. Start opens
 * the common tab. Enabling the window refreshes the widgets by clearing each widget's completed
 * flag before redrawing it.
 */
using UnityEngine;

public class UIUpgrade : UIBaseWindow
{
	public GameObject upgradeContainer;
	public GameObject upgradeContainerEpic;

	public GameObject commonButonIn;
	public GameObject epicButtonIn;

	void Start()
	{
		// Same state as OnCommonSelectorClick: the common tab is shown and its "in" marker hidden.
		commonButonIn.SetActive(false);
		epicButtonIn.SetActive(true);
		upgradeContainer.SetActive(true);
		upgradeContainerEpic.SetActive(false);
		RefreshWidgets();
	}

	public override void OnEnable()
	{
		RefreshWidgets();
		base.OnEnable();
	}

	public void OnCommonSelectorClick()
	{
		commonButonIn.SetActive(false);
		epicButtonIn.SetActive(true);
		upgradeContainer.SetActive(true);
		upgradeContainerEpic.SetActive(false);
	}

	public void OnEpicSelectorClick()
	{
		commonButonIn.SetActive(true);
		epicButtonIn.SetActive(false);
		upgradeContainer.SetActive(false);
		upgradeContainerEpic.SetActive(true);
	}

	public void RefreshWidgets()
	{
		// With includeInactive false, widgets under an inactive container are skipped, so only the
		// visible tab is refreshed here.
		Component[] _list = upgradeContainer.GetComponentsInChildren(typeof(UIBuyUpgradeWidget), false);
		foreach (UIBuyUpgradeWidget _widget in _list)
		{
			_widget.upgradeComplete = false;
			_widget.RefreshWidget();
		}

		Component[] _listEpic = upgradeContainerEpic.GetComponentsInChildren(typeof(UIBuyUpgradeWidget), false);
		foreach (UIBuyUpgradeWidget _widget in _listEpic)
		{
			_widget.upgradeComplete = false;
			_widget.RefreshWidget();
		}
	}

	/// <summary>
	/// Wrapper that lets a UI event call Hide.
	/// </summary>
	public void OnHide()
	{
		Hide();
	}

	/// <summary>
	/// Wrapper that lets other code trigger a widget refresh.
	/// </summary>
	public void OnStartInit()
	{
		RefreshWidgets();
	}
}
