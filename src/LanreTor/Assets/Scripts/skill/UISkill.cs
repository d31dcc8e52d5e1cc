/*
 * Shows the name, level and next upgrade price of four skills in an NGUI panel. Start caches the
 * labels and sprite under each skill object and takes each skill's maximum level from the length
 * of its GameManager price table. Update then reads the current levels from DataManager every
 * frame and rewrites the texts. Slots are addressed in ESkill order, so the skills array must list
 * its objects in that same order.
 */
using UnityEngine;

public class UISkill : MonoBehaviour {

	/// <summary>
	/// Each value is cast to int and used as an index into every per-skill array.
	/// </summary>
	private enum ESkill{
		power,
		bounce,
		moreAP,
		mammoth,
	}

	/// <summary>
	/// Start fills one entry per element of skills, while Update reads all four, so skills needs
	/// exactly four objects.
	/// </summary>
	private const int skillLength = 4;
	public GameObject[] skills;
	private DataManager dataManager;
	private Localization localization;

	private UILabel[] names = new UILabel[skillLength];
	private UILabel[] levelBacks = new UILabel[skillLength];
	private UILabel[] costPrices = new UILabel[skillLength];
	private UISprite[] apSprites = new UISprite[skillLength];
	private int[] levelValus = new int[skillLength];
	/// <summary>
	/// Maximum level per skill, taken from the price table length: a table of 10 prices gives a
	/// maximum of 10.
	/// </summary>
	private int[] maxCounts = new int[skillLength];

	// Use this for initialization
	void Start () {
		dataManager = DataManager.Instance;
		localization = Localization.instance;

		for(int i = 0 ; i < skills.Length ; i++){
			// Children are found by name, so each skill object needs Name, Level Text, Cost Price
			// and AP Sprite children.
			names[i] = skills[i].transform.FindChild("Name").GetComponent<UILabel>();
			levelBacks[i] = skills[i].transform.FindChild("Level Text").GetComponent<UILabel>();
			costPrices[i] = skills[i].transform.FindChild("Cost Price").GetComponent<UILabel>();
			apSprites[i] = skills[i].transform.FindChild("AP Sprite").GetComponent<UISprite>();
			// The localization key is built from the slot index, so power uses SkillName0 and
			// mammoth uses SkillName3.
			names[i].text = localization.Get("SkillName" + i);
		}

		maxCounts[(int)ESkill.power] = GameManager.Instance.aForcePrices.Length;
		maxCounts[(int)ESkill.bounce] = GameManager.Instance.aBouncyPrices.Length;
		maxCounts[(int)ESkill.moreAP] = GameManager.Instance.aAPGetPrices.Length;
		maxCounts[(int)ESkill.mammoth] = GameManager.Instance.aMammothPrices.Length;
	}
	
	// Update is called once per frame
	void Update () {
		// Levels are read every frame, so an upgrade made elsewhere appears on the next frame.
		levelValus[(int)ESkill.power] = dataManager.powerSkillLevel.GetDisplayValue;
		levelValus[(int)ESkill.bounce] = dataManager.bounceSkillLevel.GetDisplayValue;
		levelValus[(int)ESkill.moreAP] = dataManager.moreRubySkillLevel.GetDisplayValue;
		levelValus[(int)ESkill.mammoth] = dataManager.mammothSkillLevel.GetDisplayValue;

		for(int i = 0 ; i < skillLength ; i++){
			// Produces text such as the LevelBack string followed by "  3 / 10".
			levelBacks[i].text = localization.Get("LevelBack")+ "  " + levelValus[i] +" / "+ maxCounts[i];
		}

		// A level below the table length still has a next price, so at level 3 of 10 the label
		// shows the price at index 3. At the maximum, the label shows MaxLevel and the AP icon is
		// hidden.
		if(levelValus[(int)ESkill.power] < GameManager.Instance.aForcePrices.Length){
			costPrices[(int)ESkill.power].text = 
				GameManager.Instance.ForcePrices(levelValus[(int)ESkill.power]).ToString();
		}else{
			costPrices[(int)ESkill.power].text = localization.Get("MaxLevel");
			// Nothing in this script turns the sprite back on once it is hidden.
			apSprites[(int)ESkill.power].gameObject.active = false;
		}

		// Same pattern as the power slot, using the bounce price table.
		if(levelValus[(int)ESkill.bounce] < GameManager.Instance.aBouncyPrices.Length){
			costPrices[(int)ESkill.bounce].text = 
				GameManager.Instance.BouncyPrices(levelValus[(int)ESkill.bounce]).ToString();
		}else{
			costPrices[(int)ESkill.bounce].text = localization.Get("MaxLevel");
			apSprites[(int)ESkill.bounce].gameObject.active = false;
		}

		// Same pattern, using the AP price table for the moreAP slot.
		if(levelValus[(int)ESkill.moreAP] < GameManager.Instance.aAPGetPrices.Length){
			costPrices[(int)ESkill.moreAP].text = 
				GameManager.Instance.APGetPrices(levelValus[(int)ESkill.moreAP]).ToString();
		}else{
			costPrices[(int)ESkill.moreAP].text = localization.Get("MaxLevel");
			apSprites[(int)ESkill.moreAP].gameObject.active = false;
		}

		// Same pattern, using the mammoth price table.
		if(levelValus[(int)ESkill.mammoth] < GameManager.Instance.aMammothPrices.Length){
			costPrices[(int)ESkill.mammoth].text = 
				GameManager.Instance.MammothPrices(levelValus[(int)ESkill.mammoth]).ToString();
		}else{
			costPrices[(int)ESkill.mammoth].text = localization.Get("MaxLevel");
			apSprites[(int)ESkill.mammoth].gameObject.active = false;
		}
	}
}
