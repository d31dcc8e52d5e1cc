/*
 * Fills an achievement panel whose child rows line up one-to-one with AcheiveManager's achievement
 * list. Awake caches the rows in sibling order. Initalize then gives each row a done or not-done
 * icon, a localized title and a progress count, and writes a summary bonus line. Initalize needs
 * Awake to have run first, and the parent needs at least as many children as there are
 * achievements.
 */
using UnityEngine;

public class UIAcheive : MonoBehaviour {

	[SerializeField]
	private Transform 	_acheiveUIParent;
	
	private Transform[] _acheivesUI;
	
	[SerializeField]
	private UILabel _bonuseLabel;
	
	void Awake()
	{
		// Row i stands for achievement i, so the child order under the parent must follow the
		// manager's list order.
		_acheivesUI = new Transform[_acheiveUIParent.childCount];
		
		for(int i=0; i < _acheivesUI.Length; i++)
		{
			_acheivesUI[i] = _acheiveUIParent.GetChild(i);
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void Initalize()
	{
		AcheiveManager aManager = AcheiveManager.Instance;
		
		for(int i=0; i < aManager._acheivetList.Count; i++)
		{
			AcheiveManager.Acheive acheive = aManager._acheivetList[i];
			// A state of 1 counts as achieved; any other value shows the not-done icon.
			if (aManager.GetAcheiveState(acheive.name) == 1)
			{
				_acheivesUI[i].FindChild("Acheive Sprite").GetComponent<UISprite>().spriteName = "Quest_O";
			}
			
			else
			{
				_acheivesUI[i].FindChild("Acheive Sprite").GetComponent<UISprite>().spriteName = "Quest_X";			
			}
						
			_acheivesUI[i].FindChild("Acheive Label").GetComponent<UILabel>().text 
				= Localization.instance.Get(acheive.attribute);
			
			_acheivesUI[i].FindChild("Acheive Count Label").GetComponent<UILabel>().text 
				= "( [0000ff]" + acheive.curAmount + "[-] / "
					+ acheive.amount + " )";				
		}
		
		if(_bonuseLabel != null)
		{
			// The achieved count is shown twice: as a fraction of all achievements and as a
			// percentage bonus. For example, 4 achieved out of 12 reads "( 4 / 12 )" and "+ 4 %".
			_bonuseLabel.text = Localization.instance.Get("Acheive") + " ( " 
				+ DataManager.Instance._achevieCount.Value + " / " + aManager._acheivetList.Count + " )"
				+ "     [FF9900]" + Localization.instance.Get("DistanceBonuse") + " + " 
				+ DataManager.Instance._achevieCount.Value + " %";
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
