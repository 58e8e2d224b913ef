/*
 * Counts the x2 boost cooldown down each frame and shows it as H:M:S text and a fill, where 7200
 * seconds is full (3600 left gives 0.5). At zero it clamps the cooldown, refreshes the income
 * display and hides itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Evolution;

public class UIBoostX2 : MonoBehaviour
{
	public Text timerText;
	public Image timerImg;

	void Update()
	{
		timerText.text = Utils.SecondsToTimeFormatHMS(GameController.instance._dataManager.boostX2Cooldown);
		timerImg.fillAmount = GameController.instance._dataManager.boostX2Cooldown / 7200f;
		GameController.instance._dataManager.boostX2Cooldown -= Time.deltaTime;

		if (GameController.instance._dataManager.boostX2Cooldown <= 0)
		{
			GameController.instance._dataManager.boostX2Cooldown = 0;
			GameController.instance._uiIngame.RefreshCoinsPSValue();
			gameObject.SetActive(false);
		}
	}
}
