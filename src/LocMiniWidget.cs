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
		string _str = Evolution.Localizator.GetLoc (locString);
		if (upperCase) {
			_str = _str.ToUpper ();
		}
		GetComponent<Text> ().text = _str;
	}
}
