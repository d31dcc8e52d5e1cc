// The rank screen of the scene and the prefabs it loads.
using System;
using UnityEngine;

public static partial class Scene
{
	static void Rank(GameObject go)
	{
		// The rank screen slides by a 0.5-second TweenPosition, and its non-public fields are
		// filled through Set.
		Tweened<TweenPosition>(go, 0.5f);
		UIRankPanelManager rank = go.AddComponent<UIRankPanelManager>();
		rank._titleLabel = Label("Title", go);
		rank._readyLabel = Label("Ready Label", go);
		Button("Ready Button", go, go, "ReadyButtonClick");
		Button("Tutorial Button", go, go, "TutorialButtonClick", "Tutorial");
		Button("Main Button", go, go, "MainButtonClick", "Back");
		Button("Prize List Button", go, go, "OnClickPrizeList");

		GameObject nameInput = Obj("Name Input", go);
		GameObject input = Obj("Input", nameInput);
		// The input's label is the Input Label made here as its child.
		input.AddComponent<UIInput>().label = Label("Input Label", input);
		Button("Register Button", nameInput, go, "OnClickNameInputResterButton");
		Set(rank, "_nameInputObject", nameInput);
		Set(rank, "_explanLabel", Label("Explan Label", nameInput));
		// Localized returns the UILocalize, and its gameObject is the label object itself.
		Set(rank, "_noInternet", Localized("No Internet", go, "NoInternet").gameObject);

		GameObject prize = Obj("Prize List", go);
		UIPrizeList prizeList = prize.AddComponent<UIPrizeList>();
		Set(prizeList, "_uiRankPanelManager", rank);
		Set(prizeList, "_sumDistanceRankLabel", Label("Sum Distance Rank", prize));
		Set(prizeList, "_distanceRankLabel", Label("Distance Rank", prize));
		Set(prizeList, "_sumDistancePrizeLabel", Label("Sum Distance Prize", prize));
		Set(prizeList, "_distancePrizeLabel", Label("Distance Prize", prize));
		// The Ok button targets the prize list object, so OnClickOKButton goes to UIPrizeList.
		// Button made it without a label, so one is added under it.
		GameObject ok = Button("Prize Ok Button", prize, prize, "OnClickOKButton");
		Set(prizeList, "_okButtonLabel", Label("Label", ok));
		Set(rank, "_prizeList", prize);

		GameObject eventPrize = Hidden(Obj("Event Prize", go));
		Set(rank, "_eventPrize", eventPrize);
		Set(rank, "_eventPrizeLabel", Label("Event Prize Label", eventPrize));
		GameObject toast = Obj("Toast On Button", go);
		Obj("Toast On Text Ko", toast);
		Obj("Toast On Text En", toast);
		Set(rank, "_toastOnButton", toast);

		// Both prefabs are registered under NGUI UI/Prefeb/ for loading at run time. RankPanel is
		// the build callback of the first one.
		Host.RegisterResource("NGUI UI/Prefeb/Rank Panel Manager", Prefab("Rank Panel Manager", RankPanel));
		Host.RegisterResource("NGUI UI/Prefeb/Lank User1", Prefab("Lank User1", user => {
			LankUser lank = user.AddComponent<LankUser>();
			lank.m_lank = Label("Rank", user);
			lank.m_name = Label("Name", user);
			lank.m_score = Label("Score", user);
			Obj("Sprite (bar1)", user).AddComponent<UISprite>();
		}));
	}

	static void RankPanel(GameObject go)
	{
		RankPanelManager panel = go.AddComponent<RankPanelManager>();
		panel._sumDistanceRankLabel = Label("Sum Distance Rank", go);
		panel._sumDistanceScoreLabel = Label("Sum Distance Score", go);
		panel._distacneRankLabel = Label("Distance Rank", go);
		panel._distanceScoreLabel = Label("Distance Score", go);
		panel._remainingTimeLabel = Label("Remaining Time", go);
		// Group 3 makes the two rank toggles exclusive: turning one on turns the other off.
		Set(panel, "_sumDistanceRankToggle", Toggle("Sum Distance Toggle", go, 3, go, "OnClickSumDistanceRankToggle"));
		Set(panel, "_hightDistanceRankToggle", Toggle("Best Distance Toggle", go, 3, go, "OnClickHightDistancRankToggle"));
		Button("My Rank Button", go, go, "OnClickMyRankButton");
		Button("Top Rank Button", go, go, "OnClickTopRankButton");
		Button("Close Button", go, go, "CloseButtonClick");
		GameObject left = Obj("Rank Left", go);
		// The grid panel is draggable and holds an empty Lank User Grid.
		GameObject grid = Obj("Lank Grid Panel", left);
		grid.AddComponent<UIPanel>();
		grid.AddComponent<UIDraggablePanel>();
		Obj("Lank User Grid", grid);
	}
}
