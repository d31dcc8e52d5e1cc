// The store screen of the scene: its six tabs and their panels.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
	static void Store(GameObject go)
	{
		Tweened<TweenPosition>(go, 0.5f);
		UIStore store = go.AddComponent<UIStore>();
		store.m_angryPoint = Label("Ruby Count", go);
		store.rankLabel = Label("Rank Label", go);
		store.startLabel = Label("Start Label", go);
		Button("Start Button", go, go, "StartButtonClick");
		Button("Tutorial Button", go, go, "TutorialButtonClick", "Tutorial");
		Button("Back Button", go, go, "MainButtonClick", "Back");
		GameObject toast = Obj("Toast On Button", go);
		Obj("Toast On Text Ko", toast);
		Obj("Toast On Text En", toast);
		Set(store, "_toastOnButton", toast);
		// the lucky offer at some play counts: its own UIAngryPoint, as the AP panel may be hidden
		GameObject lucky = Obj("Lucky Inapp Popup", go);
		lucky.AddComponent<UIAngryPoint>();
		Button("InApp 777 Button", lucky, lucky, "InApp777Click");
		Set(store, "_luckyInappPopup", lucky);

		// tabs and panels are parallel arrays: tab i shows panel i, and the index also decides
		// which panel builder below receives each panel.
		string[] tabs = { "Skill Tap", "Item Tap", "Skin Tap", "Acheive Tap", "Stats Tap", "AP Tap" };
		string[] panels = { "Skill Panel", "Item Panel", "Skin Panel", "Acheive Panel", "Stats Panel", "AP Panel" };
		store.m_taps = new GameObject[tabs.Length];
		store.m_panels = new GameObject[panels.Length];
		for (int i = 0; i < tabs.Length; i++) {
			store.m_panels[i] = Obj(panels[i], go);
			// Group 1 makes the six tabs exclusive. With a null target no UIButtonMessage is added
			// here, so only the tabs that the Acheive, Stats and AP builders give one send a
			// message.
			UIToggle tab = Toggle(tabs[i], go, 1, null, null);
			// UIStore names five tabs itself; the AP tab's name is localized in the scene
			if (i < tabs.Length - 1)
				Label("Label", tab.gameObject);
			else
				Localized("Label", tab.gameObject, "Ruby");
			// Turning tab i on activates panel i through UIToggledObjects.
			UIToggledObjects shows = tab.gameObject.AddComponent<UIToggledObjects>();
			shows.activate = new List<GameObject> { store.m_panels[i] };
			store.m_taps[i] = tab.gameObject;
		}

		SkillPanel(store.m_panels[0]);
		ItemPanel(store.m_panels[1]);
		SkinPanel(store.m_panels[2]);
		AcheivePanel(store.m_panels[3], store.m_taps[3]);
		StatsPanel(store.m_panels[4], store.m_taps[4]);
		ApPanel(store.m_panels[5], store.m_taps[5], go, store);
	}

	static void SkillPanel(GameObject panel)
	{
		UISkill skill = panel.AddComponent<UISkill>();
		string[] names = { "Power Skill", "Bounce Skill", "More AP Skill", "Mammoth Skill" };
		// names and clicks pair by index, so the Power Skill card gets PowerButtonClick.
		Type[] clicks = { typeof(PowerButtonClick), typeof(BounceButtonClick), typeof(MoreAPButtonClick), typeof(MammothButtonClick) };
		skill.skills = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++) {
			GameObject go = Obj(names[i], panel);
			go.AddComponent<UISprite>();
			go.AddComponent(clicks[i]);
			Label("Name", go);
			Label("Level Text", go);
			Label("Cost Price", go);
			Obj("AP Sprite", go).AddComponent<UISprite>();
			skill.skills[i] = go;
		}
	}

	static void ItemPanel(GameObject panel)
	{
		// UIItem hides its panel when it wakes: the store's item tab shows it again
		UIItem item = panel.AddComponent<UIItem>();
		string[] names = { "Time Machine Item", "Strong Mammoth Item", "Angry State Item" };
		Type[] clicks = { typeof(TimeMachineButtonClick), typeof(StrongMammothButtonClick), typeof(AngryStateButtonClick) };
		item.m_items = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++) {
			GameObject go = Obj(names[i], panel);
			go.AddComponent<UISprite>();
			go.AddComponent(clicks[i]);
			Label("Name", go);
			Label("Count", go);
			Label("Cost Price", go);
			item.m_items[i] = go;
		}
	}

	static void SkinPanel(GameObject panel)
	{
		UISkin skin = panel.AddComponent<UISkin>();
		// The panel's root is UI Root, where Ui made Popup Pos before any screen, so Find reaches
		// it.
		GameObject popupPos = Find(panel.transform.root.gameObject, "Popup Pos");
		skin.m_popupPos = popupPos;
		string[] names = { "Giant", "Zombie", "Golem", "Santa", "Gang", "Robot" };
		Type[] clicks = { typeof(GiantBABACheckboxClick), typeof(ZombieBABACheckboxClick), typeof(GolemBABACheckboxClik),
			typeof(SantaBABACheckboxClick), typeof(GangBABACheckboxClick), typeof(RobotBABACheckboxClick) };
		string[] buys = { "OnClickGientBABA", "OnClickZombieBABA", "OnClickGolemBABA", "OnClickSantaBABA", "OnClickGangBABA", "OnClickRobotBABA" };
		skin.m_skins = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++) {
			GameObject go = Obj(names[i] + " BABA Card", panel);
			go.AddComponent<UISprite>();
			// the check mark shows the chosen BABA: only the card's script sets it, a tap doesn't flip it
			UIToggle check = go.AddComponent<UIToggle>();
			// Group 2 keeps at most one of the six check marks on.
			check.group = 2;
			check.enabled = false;
			// AddComponent(Type) returns a plain Component, but Set reads the runtime type, so the
			// card script's m_popupPos is found.
			Set(go.AddComponent(clicks[i]), "m_popupPos", popupPos);
			Label("Name", go);
			Label("Level Label", go);
			Obj("Unlock", go).AddComponent<UISprite>();
			// The buy button sends its message to the panel, where UISkin is, and its price label
			// goes under the button.
			Label("Cost Price", Button("Buy Button", go, panel, buys[i]));
			Label("Stats Label", go);
			skin.m_skins[i] = go;
		}
	}

	static void AcheivePanel(GameObject panel, GameObject tab)
	{
		UIAcheive acheive = panel.AddComponent<UIAcheive>();
		GameObject list = Obj("Acheive List", panel);
		// Thirty rows named Acheive 0 to Acheive 29 go under one list, whose transform UIAcheive
		// gets.
		for (int i = 0; i < 30; i++) {
			GameObject row = Obj("Acheive " + i, list);
			Obj("Acheive Sprite", row).AddComponent<UISprite>();
			Label("Acheive Label", row);
			Label("Acheive Count Label", row);
		}
		Set(acheive, "_acheiveUIParent", list.transform);
		Set(acheive, "_bonuseLabel", Label("Bonus Label", panel));
		// Clicking the tab sends Initalize to the panel.
		UIButtonMessage message = tab.AddComponent<UIButtonMessage>();
		message.target = panel;
		message.functionName = "Initalize";
	}

	static void StatsPanel(GameObject panel, GameObject tab)
	{
		UIStats stats = panel.AddComponent<UIStats>();
		string[] names = { "Cumulative Dist", "Longest Dist", "Most AP" };
		stats.stats = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++) {
			stats.stats[i] = Obj(names[i], panel);
			Label("Name Label", stats.stats[i]);
			Label("Count Label", stats.stats[i]);
		}
		stats.gameCenter = Obj("Game Center", panel);
		stats.facebookLank = Obj("Facebook Lank", panel);
		stats.facebookFeed = Obj("Facebook Feed", panel);
		stats.facebookRequest = Obj("Facebook Request", panel);
		UIButtonMessage message = tab.AddComponent<UIButtonMessage>();
		message.target = panel;
		message.functionName = "StatTapClick";

		GameObject quests = Obj("Quest List", panel);
		// Thirty quest rows, Quest0 to Quest29, each with a group-0 check toggle.
		for (int i = 0; i < 30; i++) {
			GameObject row = Obj("Quest" + i, quests);
			Obj("check", row).AddComponent<UIToggle>().group = 0;
			Label("Label", row);
		}
		panel.AddComponent<UIQuest>().questParent = quests;
	}

	static void ApPanel(GameObject panel, GameObject tab, GameObject storeObject, UIStore store)
	{
		panel.AddComponent<UIAngryPoint>();
		string[] buttons = { "InApp001Click", "InApp002Click", "InApp003Click", "InApp004Click", "InApp005Click" };
		store.m_inappPurchases = new GameObject[buttons.Length];
		// Five buttons, InApp 1 Button to InApp 5 Button, each send their InApp00n Click message
		// to the panel that holds UIAngryPoint.
		for (int i = 0; i < buttons.Length; i++)
			store.m_inappPurchases[i] = Button("InApp " + (i + 1) + " Button", panel, panel, buttons[i]);
		// The AP tab sends RubyTapClick to the store object, not to the panel.
		UIButtonMessage message = tab.AddComponent<UIButtonMessage>();
		message.target = storeObject;
		message.functionName = "RubyTapClick";
	}
}
