/*
 * Handles the collect button for a one-time gift. If the persistent flag is not yet set, a gem
 * effect flies from this window's gem to the in-game gem counter. The window hides in every case.
 */
using UnityEngine;
using DG.Tweening;

public class UIXMasGift : UIBaseWindow {

	public GameObject gemObject;

	public void OnCollectPressed(){
		if (!PersistentDataManager.Instance.xMasGift2018Taken) {
			LaunchGem ();
		}

		Hide ();
	}

	void LaunchGem(){
		GameController.instance._uiIngame.fx_GetGem.SetActive (true);
		GameController.instance._uiIngame.fx_GetGem.transform.position = gemObject.transform.position;
		// The flag is set and the 100 gems are added only in OnComplete, which runs after the 0.75
		// s delay and the 0.8 s move.
		GameController.instance._uiIngame.fx_GetGem.transform.DOMove (GameController.instance._uiIngame.gemObject.transform.position, 0.8f).SetDelay (0.75f)
            .SetEase (Ease.OutQuad).OnComplete(()=>{ 
				GameController.instance._uiIngame.fx_GetGem.SetActive (false);
				PersistentDataManager.Instance.xMasGift2018Taken = true;
				GameController.instance.AddGems (100.0f);
			});
	}
}
