/*
 * Looks up localized strings by key from a static dictionary, picking the EN, RU, DE, FR or PT
 * column by a static locale. Awake keeps the first instance and sets the locale from the system
 * language, then lets a persisted choice override it. It then overwrites its fields from the
 * "localization" text resource and builds the dictionary from locItems. GetLoc reads only static
 * state, so it needs Awake to have run first. SetLoc calls SwitchFont on the instance, so it needs
 * the instance to be assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

namespace Evolution
{
	public class Localizator : MonoBehaviour 
	{
		public Font fontMain, fontSecond;
        public LocaleType local;
		private static LocaleType locale;
		public LocItem[] locItems;
		public static string locString;
		private static Dictionary<string, LocItem> locDict;
		public static Localizator instance;

        public static string GetLoc(string _key)
        {
			// locDict stays null until Awake builds it. An unknown key is logged and returns a
			// fixed error text instead of throwing.
			if(locDict.ContainsKey(_key))
            {
				switch (locale) 
				{
					case LocaleType.EN:
						return locDict[_key].EN;
					case LocaleType.RU:
						return locDict[_key].RU;
					case LocaleType.DE:
						return locDict[_key].DE;
					case LocaleType.FR:
						return locDict[_key].FR;
					case LocaleType.PT:
						return locDict[_key].PT;
					// Any locale value not listed falls back to the English column.
					default: return locDict[_key].EN;
				}
            }
            else
            {
				Debug.Log("Key '" + _key + "' not found in localization dictionary!");
                return "Localization error!";
            }
		}

		private void Awake()
		{
			DontDestroyOnLoad(this);
			if (instance != null)
			{
				Destroy(gameObject);
				Debug.LogWarning("More than one Localizator in the scene");
			}
			else
			{
				instance = this;
			}

			// The system language only sets a default. When the persisted isLocChanged flag is
			// set, the stored locSetup replaces it in the next lines.
			SetLoc (Application.systemLanguage );

			if (PersistentDataManager.Instance.isLocChanged)
			{
				locale = PersistentDataManager.Instance.locSetup;
				locString = locale.ToString ();
			}

			string _locFile = LoadResourceTextfile("localization");
			if (_locFile != string.Empty) {
				try {
					// FromJsonOverwrite fills this component's public fields, including locItems.
					// If parsing throws, it is logged and locItems keeps whatever it held before.
					JsonUtility.FromJsonOverwrite (_locFile, this);
				} catch (Exception) {
					Debug.Log ("Localization file corrupted");
				}
			}

			locDict = new Dictionary<string, LocItem>();
			for (int i = 0; i < locItems.Length; i++) {
				// Dictionary.Add throws on a repeated key, so every key in locItems must be
				// unique. The stored copies carry an empty key because the dictionary key already
				// holds it.
				locDict.Add (locItems [i].key, new LocItem (string.Empty, locItems [i].EN, locItems [i].RU, locItems [i].DE, locItems [i].FR, locItems [i].PT));
			}
		}

		private void Start()
		{
			SwitchFont ();
		}

		public void SwitchFont()
		{
			Font _font;
			// EN and RU use fontMain, while DE, FR and PT use fontSecond.
			if (locale == LocaleType.EN || locale == LocaleType.RU)
				_font = fontMain;
			else
				_font = fontSecond;

			// FindObjectsOfTypeAll also returns Text components on inactive objects, so hidden UI
			// gets the font too.
			UnityEngine.Object[] _textObjects = Resources.FindObjectsOfTypeAll(typeof(Text));
			foreach (Text txt in _textObjects)
			{
				// Fonts are compared by name, and a Text is assigned only when its name differs.
				if (txt.font.name != _font.name)
					txt.font = _font;
			}
		}

		public static void SetLoc(SystemLanguage sysLang)
		{
			switch (sysLang) 
			{
				case SystemLanguage.English:
					locale = LocaleType.EN;
					break;
				case SystemLanguage.Russian:
					locale = LocaleType.RU;
					break;
				// Ukrainian shares the RU column.
				case SystemLanguage.Ukrainian:
					locale = LocaleType.RU;
					break;
				case SystemLanguage.German:
					locale = LocaleType.DE;
					break;
				case SystemLanguage.French:
					locale = LocaleType.FR;
					break;
				case SystemLanguage.Portuguese:
					locale = LocaleType.PT;
					break;
				default:
					locale = LocaleType.EN;
					break;
			}
			locString = locale.ToString ();
			instance.SwitchFont ();
		}

        private string LoadResourceTextfile(string path)
        {

            TextAsset targetFile = Resources.Load<TextAsset>(path);

            return targetFile.text;
        }
	}

}
