// Stand-in for NGUI: localized texts from "Key = Value" files loaded through Resources, and the label component that shows one.
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	const string DefaultLanguage = "English";

	static Localization mInstance;

	// Goes up each time a language is loaded, so that UILocalize labels refresh.
	internal static int version;

	string mLanguage;
	bool mLoaded;   // the language's text file was found
	readonly Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	public static Localization instance
	{
		get
		{
			if (mInstance == null) mInstance = new Localization();
			return mInstance;
		}
	}

	// Setting it loads Resources/<language>; an unknown language leaves no texts (every key comes back as itself).
	public string currentLanguage
	{
		get
		{
			if (mLanguage == null) Load(DefaultLanguage);
			return mLanguage;
		}
		set
		{
			if (mLanguage != value || !mLoaded) Load(value);
		}
	}

	public string Get(string key)
	{
		if (mLanguage == null) Load(DefaultLanguage);
		if (key == null) return null;
		string text;
		return mDictionary.TryGetValue(key, out text) ? text : key;
	}

	void Load(string language)
	{
		mLanguage = language;
		mDictionary.Clear();
		mLoaded = false;
		version++;

		TextAsset asset = string.IsNullOrEmpty(language) ? null : Resources.Load(language) as TextAsset;
		if (asset == null)
		{
			Debug.LogWarning("Localization: no text file for language '" + language + "'");
			return;
		}

		mLoaded = true;
		foreach (string raw in asset.text.TrimStart((char)0xFEFF).Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("//")) continue;
			int eq = line.IndexOf('=');
			if (eq < 0) continue;
			string key = line.Substring(0, eq).Trim();
			string value = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			mDictionary[key] = value;
		}
	}
}

// On a label: shows the text of key in the current language - when it starts, is enabled again, its key is set,
// or the language changes. With no key, the label's own text is taken as the key (as NGUI).
public class UILocalize : MonoBehaviour
{
	[SerializeField] string mKey;

	bool mStarted;
	int mVersion = -1;

	public string key
	{
		get { return mKey; }
		set { mKey = value; Localize(); }
	}

	void Start()
	{
		mStarted = true;
		Localize();
	}

	void OnEnable()
	{
		if (mStarted) Localize();
	}

	void Update()
	{
		if (mStarted && mVersion != Localization.version) Localize();
	}

	public void Localize()
	{
		Localization loc = Localization.instance;
		if (loc.currentLanguage == null) return;    // (reading it loads the language first)
		mVersion = Localization.version;
		UILabel label = GetComponent<UILabel>();
		if (string.IsNullOrEmpty(mKey) && label != null) mKey = label.text;
		if (string.IsNullOrEmpty(mKey)) return;

		string text = loc.Get(mKey);
		if (label != null) label.text = text;
	}
}
