/*
 * Shows world buttons according to how many worlds are unlocked and marks the selected world.
 * Start refreshes the buttons and then selects the first world. SetCurrentWorld stores the choice
 * on GameController as a 1-based number.
 */
using UnityEngine;

public class UIWorldSelector : MonoBehaviour {

	public GameObject[] worldButtons;
	public GameObject[] worldSelectors;
	public GameObject[] icoNewWorld;

	// Use this for initialization
	void Start () {
		RefreshButtons ();
		SetCurrentWorld (0);
	}

	public void RefreshButtons(){
		for(int i=0;i<worldButtons.Length;i++){
			worldButtons[i].SetActive(false);
		}

		// The thresholds add up. A worldUnlocked of 2 enables buttons 0, 1 and 2, and 0 leaves all
		// of them hidden. Each step needs worldButtons to reach that index.
		if (GameController.instance._dataManager.worldUnlocked>0) {
			worldButtons [0].SetActive (true);
			worldButtons [1].SetActive (true);
		}
		if (GameController.instance._dataManager.worldUnlocked>1) {
			worldButtons [2].SetActive (true);
		}
		if (GameController.instance._dataManager.worldUnlocked>2) {
			worldButtons [3].SetActive (true);
		}
		if (GameController.instance._dataManager.worldUnlocked>3) {
			worldButtons [4].SetActive (true);
		}
		if (GameController.instance._dataManager.worldUnlocked>4) {
			worldButtons [5].SetActive (true);
		}
		if (GameController.instance._dataManager.worldUnlocked>5) {
			worldButtons [6].SetActive (true);
		}
	}

	public void SetCurrentWorld(int worldNum){
		for(int i=0;i<worldSelectors.Length;i++){
			worldSelectors[i].SetActive(false);
		}
		worldSelectors [worldNum].SetActive (true);
		// Selector index 0 is stored as world 1.
		GameController.instance.currentWorld = worldNum+1;
	}
}
