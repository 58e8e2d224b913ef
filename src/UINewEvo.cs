/*
 * Announces a newly reached creature level. SetImage picks the sprite and localized name, using
 * culture or war variants above level 30. It animates a progress bar across six-level worlds and
 * pays a gem reward, mostly through a flying gem effect. It also stores the shown level and the
 * bar's target fill. CloseWindow reads those later to choose between the rate prompt, a tutorial
 * step and the era image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UINewEvo : UIBaseWindow
{
	public Text captionText;
	public Image evoImage;
	public Text evoNameText;
	public Image progressImage;
	public GameObject gemFrame;
	public GameObject gemObject;
	public Text gemRewardText;
	public GameObject shareButton;

	public UIWorldIconWidget iconWorldCurrent;
	public UIWorldIconWidget iconWorldNext;
	public GameObject newWorldFx;

	/// <summary>
	/// Indexed by level minus one; the culture and war arrays are indexed the same way and are also
	/// read by the offer windows.
	/// </summary>
	public Sprite[] evoImages;
	public Sprite[] evoImagesCulture;
	public Sprite[] evoImagesWar;
	/// <summary>
	/// Target fill of the progress bar; a value of 1 marks the last level of a world and makes
	/// CloseWindow show the era image.
	/// </summary>
	public float valTo;
	public int evoWorld;
	/// <summary>
	/// Set by SetImage and read by CloseWindow to pick level-specific follow-ups.
	/// </summary>
	private int shownLevel;
	private int gemReward;

	public void SetImage(int level)
	{
		gemFrame.SetActive(level > 1);
		shownLevel = level;
		newWorldFx.SetActive(false);

		// Base sprite and name are set first; above level 30 they are replaced only for the
		// culture or war branch, otherwise the base ones stay. Keys are padded to two digits, so
		// level 7 reads "creature_07".
		evoImage.sprite = evoImages[level - 1];
		evoNameText.text = Evolution.Localizator.GetLoc("creature_" + level.ToString("D2"));
		if (level > 30)
		{
			if (PersistentDataManager.Instance.currentBranch == BranchType.culture)
			{
				evoImage.sprite = evoImagesCulture[level - 1];
				evoNameText.text = Evolution.Localizator.GetLoc("creature_" + level.ToString("D2") + "_culture");
			}
			if (PersistentDataManager.Instance.currentBranch == BranchType.war)
			{
				evoImage.sprite = evoImagesWar[level - 1];
				evoNameText.text = Evolution.Localizator.GetLoc("creature_" + level.ToString("D2") + "_war");
			}
		}
		// Worlds span six levels with integer division: level 13 gives (12)/6 = 2, so the reward
		// is 3 gems.
		evoWorld = Mathf.FloorToInt((level - 1) / 6);
		gemReward = evoWorld + 1;
		gemRewardText.text = gemReward.ToString();

		// Level minus two is clamped so level 1 lands in world 0. For level 7: 5/6 = 0, stage 6,
		// valTo = 1 (full bar). For level 8: world 1, stage 1, bar runs 0 to 1/6.
		int currentWorld = Mathf.FloorToInt(Mathf.Clamp(level - 2, 0, 100) / 6);
		int currentStage = (level - 1 - currentWorld * 6);
		iconWorldCurrent.SetWorldImage(currentWorld);
		iconWorldNext.SetWorldImage(currentWorld + 1);
		float valFrom = (currentStage - 1) / 6f;
		valTo = currentStage / 6f;
		// Level 1 would give stage 0 and a negative start, so it runs 0 to 1/12; level 2 starts at
		// 1/12 and keeps its computed target of 1/6.
		if (level == 1) { valFrom = 0; valTo = 1f / 12f; }
		if (level == 2) { valFrom = 1f / 12f;  }
		progressImage.fillAmount = valFrom;

		// Tweens from the start fill set just above toward valTo over 1.5 s, beginning after a 1.5
		// s delay.
		DOTween.To(() => progressImage.fillAmount, x => progressImage.fillAmount = x, valTo, 1.5f).SetDelay(1.5f);

		SoundManager.Instance.Play("creature_new");

		Show();

		// Level 1 gets its single gem directly, with no flying effect; its gem frame is also
		// hidden above.
		if (level > 1)
		{
			LaunchGem();
		}
		else
		{
			GameController.instance.AddGems(1);
		}

		// Sharing is offered only past the first world, from level 7 up.
		shareButton.SetActive(level > 6);

	}

	IEnumerator GemDelay()
	{
		yield return new WaitForSeconds(1.2f);
		GameController.instance._uiIngame.fx_GetGem.SetActive(true);
		GameController.instance._uiIngame.fx_GetGem.transform.position = gemObject.transform.position;
		GameController.instance._uiIngame.fx_GetGem.transform.DOMove(GameController.instance._uiIngame.gemObject.transform.position, 0.8f).SetDelay(0.75f).SetEase(Ease.InCubic).OnComplete(()=> {
			GameController.instance._uiIngame.fx_GetGem.SetActive(false);
			GameController.instance.AddGems(gemReward);
		});
	}

	void LaunchGem()
	{
		// Each call makes its own copy of the effect and keeps its own level's reward, so
		// overlapping windows don't share one flying gem.
		int reward = gemReward;
		// Parented under the effect container with world position kept, then placed at this
		// window's gem icon.
		GameObject gemInstance = Instantiate(GameController.instance._uiIngame.fx_GetGem, GameController.instance._uiIngame.fxContainer.transform, true);
		gemInstance.SetActive(false);
		gemInstance.transform.position = gemObject.transform.position;
		// The copy stays hidden until the tween starts after its 0.75 s delay. Gems are added on
		// arrival, and then the copy is destroyed.
		gemInstance.transform.DOMove(GameController.instance._uiIngame.gemObject.transform.position, 0.8f).SetDelay(0.75f).SetEase(Ease.InCubic).OnComplete(()=> {
			GameController.instance.AddGems(reward);
			Destroy(gemInstance);
		}).OnStart(()=> { gemInstance.SetActive(true);});
	}

	public void CloseWindow()
	{
		// At these levels the rate prompt opens unless the player has already rated, and this
		// window hides.
		if (shownLevel == 14 || shownLevel == 20 || shownLevel == 26 || shownLevel == 32 || shownLevel == 38)
		{
			if (!GameController.instance._dataManager.isRateUs)
			{
				GameController.instance._uiIngame.uiMessageRateUs.Show();
				Hide();
			}

		}

		// Reaching level 4 advances the tutorial, but only while it waits at the shop step.
		if (shownLevel == 4)
		{
			if (PersistentDataManager.Instance.tutorialStep == TutorialStep.beforeClickShop)
			{
				GameController.instance._tutorial.TutorialForward();
			}
		}

		// A full bar means the world's last stage was reached, so the era image for evoWorld is
		// shown first; level 7 passes world 1.
		if(valTo < 1)Hide();
        else
        {
			GameController.instance._uiIngame.uiNewEra.ShowEraImage(evoWorld);
			Hide();
        }
	}

	public void OnShareButtonPressed()
	{
		// Closes through CloseWindow so the level-based prompts still run after sharing.
		GameController.instance.ShowShareWidget();
		CloseWindow();
	}

}
