/*
 * Runs a fixed chain of 30 quests, five tiers of the same six kinds with rising targets and
 * rewards. Each frame during play, Update checks the current quest against the GameManager's
 * values for this game. On success it sets GameManager.m_isQuestComplete, which stops further
 * checks, adds the reward to DataManager.haveRuby and shows the success label. m_isNextQuest then
 * waits until play has moved on before advancing the saved quest number, so the finished quest
 * stays current while its result is on screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestManager : MonoBehaviour {
	private static QuestManager _instance;

	public static QuestManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(QuestManager)) as QuestManager;
				if (_instance == null) {
					_instance = new GameObject("Quest Manager").AddComponent<QuestManager>();
				}
			}
			return _instance;
		}
	}

	public class Quest {
		public string attribute;
		public int amount;
		public int compensation;
	}

	[HideInInspector]
	public List<Quest> questList = new List<Quest>();

	//보상을 받고 게임이 끝나면 다음 퀘스트로
	private bool m_isNextQuest;

	//진행중인 퀘스트 번호 (저장됨)
	public int curQuestGoingNumber {
		// PlayerPrefs gives 0 for a missing key, so a new player starts at the first quest. A
		// saved value outside 0..29 makes indexing questList throw.
		get { return PlayerPrefs.GetInt("curQuestGoingNumber"); }
		set { PlayerPrefs.SetInt("curQuestGoingNumber", value); }
	}

	public int CurQuestCompensation {
		get { return questList[curQuestGoingNumber].compensation; }
	}

	void Awake() {
		_instance = this;

		// The saved number indexes this list, so inserting or reordering entries shifts which
		// quest an existing save is on.
		QuestAdd("DistanceQuestNew1", 300, 500);
		QuestAdd("GetRubyQuestNew1", 100, 500);
		QuestAdd("UsingTimeMachineQuest1", 1, 500);
		QuestAdd("SumDistanceQuestNew1", 1000, 500);
		QuestAdd("UsingMammothQuest1", 1, 500);
		QuestAdd("UsingAngryModeQuest1", 1, 500);

		QuestAdd("DistanceQuestNew1", 600, 1000);
		QuestAdd("GetRubyQuestNew1", 300, 1000);
		QuestAdd("UsingTimeMachineQuest1", 1, 1000);
		QuestAdd("SumDistanceQuestNew1", 2000, 1000);
		QuestAdd("UsingMammothQuest1", 1, 1000);
		QuestAdd("UsingAngryModeQuest1", 1, 1000);

		QuestAdd("DistanceQuestNew1", 1000, 2000);
		QuestAdd("GetRubyQuestNew1", 600, 2000);
		QuestAdd("UsingTimeMachineQuest1", 1, 2000);
		QuestAdd("SumDistanceQuestNew1", 3500, 2000);
		QuestAdd("UsingMammothQuest1", 1, 2000);
		QuestAdd("UsingAngryModeQuest1", 1, 2000);

		QuestAdd("DistanceQuestNew1", 1500, 3000);
		QuestAdd("GetRubyQuestNew1", 1000, 3000);
		QuestAdd("UsingTimeMachineQuest1", 1, 3000);
		QuestAdd("SumDistanceQuestNew1", 5000, 3000);
		QuestAdd("UsingMammothQuest1", 1, 3000);
		QuestAdd("UsingAngryModeQuest1", 1, 3000);

		QuestAdd("DistanceQuestNew1", 2500, 5000);
		QuestAdd("GetRubyQuestNew1", 2000, 5000);
		QuestAdd("UsingTimeMachineQuest1", 1, 5000);
		QuestAdd("SumDistanceQuestNew1", 8000, 5000);
		QuestAdd("UsingMammothQuest1", 1, 5000);
		QuestAdd("UsingAngryModeQuest1", 1, 5000);
	}

	void QuestAdd(string a_attribute, int a_amount, int a_compensation) {
		Quest quest = new Quest();
		quest.attribute = a_attribute;
		quest.amount = a_amount;
		quest.compensation = a_compensation;
		questList.Add(quest);
	}

	public void OnApplicationQuit() {
		_instance = null;
	}

	void Update() {
		GameManager gameManager = GameManager.Instance;
		bool isPlaying = gameManager.m_gameState == GameManager.EGameState.Start;

		//게임이 끝났거나 (일시정지에서 재시작으로) 새 게임이 시작되면
		if (m_isNextQuest && (isPlaying ? !gameManager.m_isQuestComplete : gameManager.m_gameState != GameManager.EGameState.Paues)) {
			m_isNextQuest = false;
			//마지막 퀘스트는 그대로 남는다
			if (curQuestGoingNumber < questList.Count - 1)
				curQuestGoingNumber++;
		}

		// The flag makes the reward pay once per game, even though QuestCheck stays true on later
		// frames.
		if (isPlaying && !gameManager.m_isQuestComplete && QuestCheck(questList[curQuestGoingNumber])) {
			gameManager.m_isQuestComplete = true;
			m_isNextQuest = true;
			DataManager.Instance.haveRuby.Value += CurQuestCompensation;
			UIGame.Instance.SetQuestCompleteLabel(Localization.instance.Get("MissionSuccess"));
		}
	}

	//이번 게임 기록으로 퀘스트 검사
	bool QuestCheck(Quest a_quest) {
		GameManager gameManager = GameManager.Instance;

		// An unknown attribute string falls through to false, so a mistyped name in Awake makes a
		// quest that can never complete. The three Using kinds ignore amount and pass as soon as
		// their item flag is set.
		switch (a_quest.attribute) {
			case "DistanceQuestNew1":
				return gameManager.highDistance.Value >= a_quest.amount;
			case "SumDistanceQuestNew1":
				return gameManager.sumDistance.Value >= a_quest.amount;
			case "GetRubyQuestNew1":
				return gameManager.getRuby.Value >= a_quest.amount;
			case "UsingMammothQuest1":
				return gameManager.m_isUsingMammothPowerUpItem;
			case "UsingTimeMachineQuest1":
				return gameManager.m_isUsingTimeMachineItem;
			case "UsingAngryModeQuest1":
				return gameManager._isUsingAngryModeItem;
		}
		return false;
	}
}
