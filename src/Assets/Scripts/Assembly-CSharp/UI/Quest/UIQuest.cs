/*
 * Redraws the quest list every frame. For each of 30 quests it fills child Quest<i> of questParent
 * with a progress label and sets its check toggle. Start caches the parent transform and the
 * DataManager and QuestManager singletons that Update reads. Quests below curQuestGoingNumber
 * count as cleared and show their target twice, for example "( 1000 / 1000 )". The rest show
 * current progress from DataManager, for example "( 420 / 1000 )".
 */
using UnityEngine;
using FiveRocksUnity;

public class UIQuest : MonoBehaviour {
	
	public GameObject questParent;
	
	private Transform questParentTransform;
	
	private DataManager dataManager;
	
	private QuestManager questManager;
	
	/// <summary>
	/// Scratch text shared across iterations, so it is reassigned at the start of each quest.
	/// </summary>
	private string quest;
	
	private string questName;

	// Use this for initialization
	void Start () 
	{
		questParentTransform = questParent.transform;
		
		dataManager = DataManager.Instance;
		
		questManager = QuestManager.Instance;
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The count is fixed, so questList needs at least 30 entries and questParent needs
		// children Quest0 to Quest29.
		for(int i=0; i < 30; i++)	
		{
			quest = Localization.instance.Get(questManager.questList[i].attribute)+" ( ";
				
			questName = "Quest" + i;
			
			//claer quest
			
			if(i < questManager.curQuestGoingNumber)
			{
				// Only these three attributes add numbers; any other quest shows an empty "(  )"
				// after its name.
				if(questManager.questList[i].attribute == "DistanceQuestNew1")
				{
					this.quest += questManager.questList[i].amount + " / " + questManager.questList[i].amount;
				}
				
				else if(questManager.questList[i].attribute == "SumDistanceQuestNew1") 
				{
					this.quest += questManager.questList[i].amount + " / " + questManager.questList[i].amount;
				}
				
				else if(questManager.questList[i].attribute == "GetRubyQuestNew1") 
				{
					this.quest += questManager.questList[i].amount 
						+ " / " + questManager.questList[i].amount;
				}
				
				//클리어 체크
				
				//체크박스 키기
			
				questParentTransform.Find(questName).transform.FindChild("check").GetComponent<UIToggle>()
					.value = true;
			}
			
			//clear 안한 퀘스트
			else
			{
			
				if(questManager.questList[i].attribute == "DistanceQuestNew1")
				{
					this.quest += dataManager.highDistance.GetDisplayValue + " / " 
						+ questManager.questList[i].amount;
				}
				
				else if(questManager.questList[i].attribute == "SumDistanceQuestNew1") 
				
				{
					this.quest += dataManager.highSumDistance.GetDisplayValue + " / " 
						+ questManager.questList[i].amount;
				}
				
				else if(questManager.questList[i].attribute == "GetRubyQuestNew1") 
				
				{
					this.quest += dataManager.highGetRuby.GetDisplayValue 
						+ " / " + questManager.questList[i].amount;
				}
				
				//클리어 체크
				
				//체크박스 끄기
			
				questParentTransform.Find(questName).transform.FindChild("check").GetComponent<UIToggle>()
					.value = false;
			}
			
			this.quest += " )";
			
			questParentTransform.Find(questName).transform.FindChild("Label").GetComponent<UILabel>().text = quest;
		}
	}	
}
