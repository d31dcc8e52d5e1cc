/*
 * Popup that shows last week's two ranks and ruby prizes, read from the rank panel manager's
 * properties. Its single button either claims the prize (when the prize code is 1) or just closes
 * the popup.
 */
using UnityEngine;

public class UIPrizeList : MonoBehaviour {
	[SerializeField]
	private UIRankPanelManager _uiRankPanelManager;
	
	[SerializeField]
	private UILabel _sumDistanceRankLabel;
	[SerializeField]
	private UILabel _distanceRankLabel;
	[SerializeField]
	private UILabel _sumDistancePrizeLabel;
	[SerializeField]
	private UILabel _distancePrizeLabel;
	[SerializeField]
	private UILabel _okButtonLabel;
	
	private void Start(){}
	
	/// <summary>
	/// Re-reads all values each time it is opened. The button text reflects whether a claim is
	/// still pending.
	/// </summary>
	public void Initalize () {
		gameObject.SetActive(true);
		
		_sumDistanceRankLabel.text = Localization.instance.Get("Sum Distance") + " : Top " + _uiRankPanelManager.LastSumDistanceRank;
		_distanceRankLabel.text = Localization.instance.Get("Hight Distance") + " : Top " + _uiRankPanelManager.LastDistanceRank;
		_sumDistancePrizeLabel.text = Localization.instance.Get("Prize") + " " + _uiRankPanelManager.SumDistancePrizeValue;
		_distancePrizeLabel.text = Localization.instance.Get("Prize") + " " + _uiRankPanelManager.DistancePrizeValue;
		
		if(_uiRankPanelManager.PrizeCode == 1){
			_okButtonLabel.text = Localization.instance.Get("ReceivePrize");
		}else{
			_okButtonLabel.text = Localization.instance.Get("Ok");
		}
	}
	
	private void Update(){}

	/// <summary>
	/// Claims only while the code is 1. The rank manager resets the code on the claim, so a later
	/// opening shows a plain OK.
	/// </summary>
	public void OnClickOKButton(){		
		if(_uiRankPanelManager.PrizeCode == 1){
			_uiRankPanelManager.OnClickPrizeReceive();
		}
		
		gameObject.SetActive(false);
	}
}
