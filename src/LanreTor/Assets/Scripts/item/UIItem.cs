/*
 * Fills the item shop rows every frame with each item's localized name, owned count and price; the
 * panel hides itself in Awake and appears only when something else activates it.
 */
using UnityEngine;

public class UIItem : MonoBehaviour {

	public enum EItem{
		TimeMachine,
		StrongMammoth,
		AngryState,
	}

	/// <summary>
	/// Rows must follow EItem order, because index i selects the count, the "ItemName"+i key and
	/// ItemPrices(i); row 1, for instance, shows StrongMammoth under key "ItemName1".
	/// </summary>
	public GameObject[] m_items;
	long m_itemCount;
	// Use this for initialization
	void Awake () {
		NGUITools.SetActive(this.gameObject, false);
	}

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		for(int i = 0 ; i < m_items.Length ; i++){
			if( i == (int)EItem.TimeMachine){
				m_itemCount = DataManager.Instance.timeMachineItemCount.GetDisplayValue;
			}else if( i == (int)EItem.StrongMammoth){
				m_itemCount = DataManager.Instance.mammothPowerUpItemCount.GetDisplayValue;
			}else if( i == (int)EItem.AngryState){
				m_itemCount = DataManager.Instance.angryModeItemCount.GetDisplayValue;
			}

			m_items[i].transform.FindChild("Name").GetComponent<UILabel>().text = Localization.instance.Get("ItemName"+i);
			m_items[i].transform.FindChild("Count").GetComponent<UILabel>().text = m_itemCount.ToString();
			m_items[i].transform.FindChild("Cost Price").GetComponent<UILabel>().text = 
				GameManager.Instance.ItemPrices(i).ToString();
	    }
	
	}
}
