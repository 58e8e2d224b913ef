/*
 * Serializable row pairing one localization key with its EN, RU, DE, FR and PT texts, as read by
 * Localizator.
 */
using System;

[Serializable]
public struct LocItem
{
	public string key;
	public string EN;
	public string RU;
	public string DE;
	public string FR;
	public string PT;

	public LocItem(string key, string en, string ru, string de, string fr, string pt)
	{
		this.key = key;
		EN = en;
		RU = ru;
		DE = de;
		FR = fr;
		PT = pt;
	}
}
