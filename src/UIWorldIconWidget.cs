/*
 * Shows a single world icon: SetWorldImage hides every icon, then enables the one at the given
 * index if that index is below the array length.
 */
using UnityEngine;

public class UIWorldIconWidget : MonoBehaviour {

    public GameObject[] worldIcons;

	void Start () {
		
	}
	
	public void SetWorldImage(int world){
		ResetImages ();
		if (world < worldIcons.Length) {
			worldIcons [world].SetActive(true);
		}
	}

	void ResetImages(){
		foreach (GameObject image in worldIcons) {
			image.SetActive (false);
		}
	}
}
