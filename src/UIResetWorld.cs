/*
 * Shows the gold DNA figures and the confirmation step for a world reset. Each time the window is
 * enabled, the numbers are refreshed and the confirmation panel is closed again. The reset itself
 * is delegated to GameController.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIResetWorld : UIBaseWindow
{
	public Text goldDNAActiveText;
	public Text goldDNAIncomeBonusText;
	public Text goldDNAIncomeInfoText;

	public Button resetButton;
	public Text goldDNAText;
	public GameObject confirmPanel;

	public void OnWorldReset()
	{
		// Hides after the reset call, so the window is closed once the world has been reset.
		GameController.instance.ResetWorld();
		Hide();
	}

	void RefreshWindow()
	{
		goldDNAActiveText.text = GameController.instance._dataManager.goldDNAActive.ToString();
		// Bonus = active gold DNA × (base multiplier + upgrade bonus); with 3 active, 2 and 1 this
		// shows 9.
		goldDNAIncomeBonusText.text = string.Format(Evolution.Localizator.GetLoc("reset_world_income_bonus"),
            GameController.instance._dataManager.goldDNAActive  * (GameController.instance.GOLD_DNA_MULTIPLIER + PersistentDataManager.Instance.upgradesData.upgradeDNABonus)).ToString();
		goldDNAIncomeInfoText.text = string.Format(Evolution.Localizator.GetLoc("reset_world_income_info"), (GameController.instance.GOLD_DNA_MULTIPLIER + PersistentDataManager.Instance.upgradesData.upgradeDNABonus));
		goldDNAText.text = GameController.instance._dataManager.goldDNA.ToString();
		// Reset is possible only when some gold DNA is pending.
		resetButton.interactable = GameController.instance._dataManager.goldDNA > 0;
	}

	public override void OnEnable()
	{
		RefreshWindow();
		// A confirmation left open in an earlier visit is closed each time the window reopens.
		HideConfirmation();
		base.OnEnable();
	}

	public void ShowConfirmation()
	{
		confirmPanel.SetActive(true);
	}

	public void HideConfirmation()
	{
		confirmPanel.SetActive(false);
	}
}
