/*
 * At Start, sets this object's Text to the localized string for locString, upper-cased when
 * upperCase is set. RefreshString can be called again to re-read it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocMiniWidget : MonoBehaviour 
{
	public string locString;
	public bool upperCase;

	void Start ()
	{
		RefreshString();
	}

	public void RefreshString()
	{
		string localizedText = Evolution.Localizator.GetLoc (locString);
		if (upperCase) {
			localizedText = localizedText.ToUpper ();
		}
		GetComponent<Text> ().text = localizedText;
	}
}
