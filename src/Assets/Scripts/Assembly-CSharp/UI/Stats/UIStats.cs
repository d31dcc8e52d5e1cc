/*
 * Shows the player's lifetime records in a stats tab. Awake caches each stat row's name and count
 * labels by child name. StatTapClick hides the Game Center and Facebook buttons. It then fills
 * each row from DataManager, using the row index as the stat kind.
 */
using UnityEngine;
using FiveRocksUnity;

public class UIStats : MonoBehaviour {
	
	/// <summary>
	/// The values must stay 0, 1 and 2 in this order, because row i of stats is cast to this enum.
	/// </summary>
	private enum EStats
	{
		CumulativeDist,
		LongestDist,
		MostAP
	}
	
	public GameObject[] stats;
	
	public GameObject gameCenter;
	public GameObject facebookLank;
	public GameObject facebookFeed;
	public GameObject facebookRequest;
	
	private UILabel[] nameLabels;
	
	private UILabel[] countLabels;
	
	private string nameText;
	private string countText;
	
	private Localization localization;
	// Use this for initialization
	
	void Awake()
	{
		nameLabels = new UILabel[stats.Length];
		
		countLabels = new UILabel[stats.Length];
		
		// Every stats entry must have children named "Name Label" and "Count Label" carrying
		// UILabel components.
		for(int i=0; i < stats.Length; i++)
		{
			nameLabels[i] = stats[i].transform.FindChild("Name Label").GetComponent<UILabel>();
			
			countLabels[i] = stats[i].transform.FindChild("Count Label").GetComponent<UILabel>();
		}
		
		localization = Localization.instance;
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void StatTapClick()
	{
		NGUITools.SetActive(gameCenter, false);
		NGUITools.SetActive(facebookLank, false);
		NGUITools.SetActive(facebookFeed, false);
		NGUITools.SetActive(facebookRequest, false);
		
		for(int i=0; i < stats.Length; i++)
		{
			// The row index picks the stat. With three rows, index 0 is the cumulative distance, 1
			// the longest run and 2 the most AP gained.
			if((EStats)i == EStats.CumulativeDist)
			
			{
				nameText = localization.Get("CumulativeDist");
				// The "#,0" format adds group separators; under a comma-grouping culture, 1234567
				// shows as "1,234,567".
				countText = string.Format("{0:#,0}",DataManager.Instance.highSumDistance.GetDisplayValue);
			}
			
			else if((EStats)i == EStats.LongestDist)
			
			{
				nameText = localization.Get("LongestDist");
				countText = string.Format("{0:#,0}",DataManager.Instance.highDistance.GetDisplayValue);
				
			}
			
			else if((EStats)i == EStats.MostAP)
			
			{
				nameText = localization.Get("MostAP");
				countText = string.Format("{0:#,0}",DataManager.Instance.highGetRuby.GetDisplayValue);
			}
			
			// nameText and countText are fields, so a row index past the enum matches no branch
			// and gets the previous row's texts.
			nameLabels[i].text = nameText;
			
			countLabels[i].text = countText;
		}
	}
	
	void GameCenterClick()
	{
		
	}
}
