/*
 * One entry in the evolution encyclopedia for a given level and branch. Start picks the branch's
 * sprite for both the image and its lock overlay. RefreshWidget reveals the localized name and
 * removes the overlay once that branch's invent flag for the level is set.
 */
using UnityEngine;
using UnityEngine.UI;
using Evolution;

public class UIEvopediaWidget : MonoBehaviour
{
	public int evoLevel;
	public BranchType branch;
	public Text evoName;
	public Image evoImage;
	public Image evoImageLock;

	void Start()
    {
		// Sprite arrays start at level 1; culture and war then replace the base sprite, while
		// science keeps it.
		evoImage.sprite = GameController.instance._uiIngame.uiNewEvo.evoImages[evoLevel - 1];
		if (branch == BranchType.culture) {
			evoImage.sprite = GameController.instance._uiIngame.uiNewEvo.evoImagesCulture[evoLevel - 1];
		}
		if (branch == BranchType.war) {
			evoImage.sprite = GameController.instance._uiIngame.uiNewEvo.evoImagesWar[evoLevel - 1];
		}
		evoImageLock.sprite = GameController.instance._uiIngame.uiNewEvo.evoImages[evoLevel - 1];
		if (branch == BranchType.culture) {
			evoImageLock.sprite = GameController.instance._uiIngame.uiNewEvo.evoImagesCulture[evoLevel - 1];
		}
		if (branch == BranchType.war) {
			evoImageLock.sprite = GameController.instance._uiIngame.uiNewEvo.evoImagesWar[evoLevel - 1];
		}
    }
	
	public void RefreshWidget()
	{	
		// The name stays ??? and the lock stays on unless the level is invented in this widget's
		// branch.
		evoName.text = "???";
		
		// The length of creaturesInvent also bounds the culture and war arrays.
		if (evoLevel < GameController.instance._dataManager.creaturesInvent.Length)
		{
			if ((branch == BranchType.science && GameController.instance._dataManager.creaturesInvent[evoLevel])
				|| (branch == BranchType.culture && GameController.instance._dataManager.creaturesInventCulture[evoLevel])
				|| (branch == BranchType.war && GameController.instance._dataManager.creaturesInventWar[evoLevel])) {
			
				evoName.text = Localizator.GetLoc("creature_"+evoLevel.ToString("D2"));
				if (branch == BranchType.culture) {
					evoName.text = Localizator.GetLoc("creature_"+evoLevel.ToString("D2")+"_culture");
				}
				if (branch == BranchType.war) {
					evoName.text = Localizator.GetLoc("creature_"+evoLevel.ToString("D2")+"_war");
				}
				evoImageLock.gameObject.SetActive(false);
			}
		}
		else {
			// Levels past the tracked range drop the lock but keep the ??? name.
			evoImageLock.gameObject.SetActive(false);
		}
        
    }
}
