/*
 * Drives the ranking screen through a chain of server callbacks. Opening it slides the panel in
 * and stores a device-based id if none exists. It then asks the server whether that id is known:
 * if so, the rank table is fetched; if the request fails, a no-internet notice appears; if the id
 * is unknown, a name-entry box appears. Registering a name runs a second chain (my rank, then the
 * rank page, then the weekly count, then the total count). Every callback reads its result from
 * the shared `_wwwRankManager._responseData`, and all callbacks write into one lazily created rank
 * panel whose rows are indexed from `_curIdx`.
 */
using UnityEngine;
using System.Collections;

public class UIRankPanelManager : MonoBehaviour {
	
	public UILabel		_titleLabel;
	public UILabel		_readyLabel;
	
	/// <summary>
	/// Shown only when the server does not recognise the stored id or name, so the player can enter
	/// a name.
	/// </summary>
	[SerializeField]
	private GameObject	_nameInputObject;
	[SerializeField]
	private GameObject 	_noInternet;
	[SerializeField]
	private GameObject 	_prizeList;
	
	[SerializeField]
	private UILabel		_explanLabel;
	
	[SerializeField]
	private GameObject	_eventPrize;
	[SerializeField]
	private UILabel		_eventPrizeLabel;
	
	
	[SerializeField]
	private GameObject	_toastOnButton;

	///////////////////////////////////////////////////////////
	
	public int		_myRank;
	/// <summary>
	/// Zero-based overall index of the first row on the current page. The row showing rank r sits
	/// at list index r-1-_curIdx.
	/// </summary>
	public int		_curIdx;
	public int		_totalUserCount;
	
	/// <summary>
	/// Holds one of the two mode strings below. It is sent as the request mode and is also used as
	/// the key of each row's score field in the response.
	/// </summary>
	public string	_rankMode;
	
	/// <summary>
	/// Score read from the row that matches the player's own rank, when that row is on the current
	/// page.
	/// </summary>
	private int		_myScore;
	
	/// <summary>
	/// Page size, and also the number of row objects created in the rank panel.
	/// </summary>
	readonly public int		_maxListLength = 25;
	readonly public string	_sumDistanceMode = "sumDistance";
	readonly public string	_distanceMode = "distance";
	
	/// <summary>
	/// Created on the first successful table response and destroyed when the screen is deactivated,
	/// so reopening the screen builds fresh rows.
	/// </summary>
	private GameObject				_rankPanel;
	
	private WWWRankManager			_wwwRankManager;

	/// <summary>
	/// The four fields below are filled only when the server reports an unclaimed prize
	/// (`_prizeCode` == 1). The prize list reads them through the read-only properties.
	/// </summary>
	private int						_lastSumDistanceRank;
	private int						_lastDistanceRank;
	private int						_sumDistancePrizeValue;
	private int						_distancePrizeValue;
	
	/// <summary>
	/// A value of 1 means a weekly prize is waiting. It is reset to 0 as soon as the player clicks
	/// to receive it.
	/// </summary>
	private int						_prizeCode;
	
	/// <summary>
	/// Number of angry-mode items granted by an event. Any value above 0 triggers a claim request.
	/// </summary>
	private int						_eventPrizeCode;
	
	public int LastSumDistanceRank{
		get{return _lastSumDistanceRank;}
	}
	
	public int LastDistanceRank{
		get{return _lastDistanceRank;}
	}
	
	public int SumDistancePrizeValue{
		get{return _sumDistancePrizeValue;}
	}
	
	public int DistancePrizeValue{
		get{return _distancePrizeValue;}
	}
	
	public int PrizeCode{
		get{return _prizeCode;}
	}
	///////////////////////////////////////////////////////////
	
	private void Awake(){
		_wwwRankManager = WWWRankManager.Instance;
	}
	
	private void Start(){
		// All sub-panels start hidden; later server responses decide which of them appears.
		gameObject.GetComponent<TweenPosition>().Reset();
		
		_nameInputObject.SetActive(false);
		_noInternet.SetActive(false);
		_prizeList.SetActive(false);
	}
	
	/// <summary>
	/// `true` opens the screen and starts the server chain. `false` hides the banner and destroys
	/// the rank panel.
	/// </summary>
	public void SetActivity(bool _state){
		if(_state){
			AdManager.ShowBannerAd();
			AdManager.ReadyAd(); 
			
			// Every opening starts in sum-distance mode, whatever mode was last shown.
			_rankMode = _sumDistanceMode;
			
			ShowNoInternet(false);
			Show();
			
			// Falls back to the device identifier. The stored id is reused by every later server
			// call (contains-id, prize clear, event clear).
			if(PlayerPrefs.GetString("id") == string.Empty || PlayerPrefs.GetString("id") == null){
				PlayerPrefs.SetString("id", SystemInfo.deviceUniqueIdentifier.ToString());
			}
			// Has three outcomes. Complete(true) fetches the table, Complete(false) shows
			// no-internet, and the failed callback opens name entry.
			WWWRankManager.Instance.ContainsIdWrap(PlayerPrefs.GetString("id"),
				this.CompleteContainsId,
				this.FailedContainsId);

			_explanLabel.text = Localization.instance.Get("InputIDExplan");
						
			// The promotion button is shown only when available, with its Korean or English child
			// text chosen by the device's system language.
			if(ToastAnalysticsManager.Instance.IsPromotionAvailable() == true){
				_toastOnButton.SetActive(true);
				
				if(Application.systemLanguage == SystemLanguage.Korean){
					_toastOnButton.transform.FindChild("Toast On Text Ko").gameObject.SetActive(true);
					_toastOnButton.transform.FindChild("Toast On Text En").gameObject.SetActive(false);
				}
				else{
					_toastOnButton.transform.FindChild("Toast On Text Ko").gameObject.SetActive(false);
					_toastOnButton.transform.FindChild("Toast On Text En").gameObject.SetActive(true);
				}	
			}
			else{
				_toastOnButton.SetActive(false);
			}
		}
		else{
			AdManager.HideBannerAd();
			Destroy(_rankPanel);
		}
	}
	
	/// <summary>
	/// Passes -1 instead of a start index, unlike ShowTopRankTable's 0. The returned `curIdx` then
	/// tells which page actually came back.
	/// </summary>
	public void ShowMyRankTable(){
		_wwwRankManager.GetRankTableWrap(_rankMode, -1, _maxListLength,
                  this.CompleteGetRankTable);
	}
	
	public void ShowTopRankTable(){
		_wwwRankManager.GetRankTableWrap(_rankMode, 0, _maxListLength,
                  this.CompleteGetRankTable);
	}
	
	/// <summary>
	/// Fills the panel from one combined response: both mode summaries, up to 25 rows, the player's
	/// highlight, the weekly prize values and any event prize. On failure it only shows the
	/// no-internet notice.
	/// </summary>
	private void CompleteGetRankTable(bool state){
		if(state){
			if(_rankPanel == null){
				_rankPanel = NGUITools.AddChild(gameObject, Resources.Load("NGUI UI/Prefeb/Rank Panel Manager") as GameObject);
				_rankPanel.GetComponent<RankPanelManager>().CreateRankList(_maxListLength);
			}
			
			RankPanelManager p = _rankPanel.GetComponent<RankPanelManager>();
			
			int rankSumDistance = _wwwRankManager._responseData["sumDistanceRank"].AsInt;
			int sumDistance = _wwwRankManager._responseData["sumDistance"].AsInt;
			int countSumDistance = _wwwRankManager._responseData["sumDistanceWeeklyCount"].AsInt;
			
			// Rank as a truncated percentage of the weekly player count. For example, rank 30 of
			// 200 gives (int)(0.15*100) = 15.
			string rateKo = ((int)(((float)rankSumDistance / (float)countSumDistance)*100)).ToString();
			
			DataManager.Instance._weeklyHighSumDistance.Value = sumDistance;
			
			// A score of 0 is shown as dashes instead of a rank and rate.
			if(sumDistance > 0){
				p._sumDistanceRankLabel.text = rankSumDistance + " " + Localization.instance.Get("1Rank") + " (" + rateKo + "%)";
			}else{
				p._sumDistanceRankLabel.text = "- " + Localization.instance.Get("1Rank") + " ( - %)";
			}
			
			p._sumDistanceScoreLabel.text = string.Format("{0:#,0}", sumDistance) + "m";
			
			// Only the active mode's rank sets `_myRank` and `_curIdx`. The other mode's numbers
			// are display-only.
			if(_rankMode == _sumDistanceMode){
				_myRank = rankSumDistance;
				_curIdx = _wwwRankManager._responseData["curIdx"].AsInt;
			}
			
			int rankDistance = _wwwRankManager._responseData["distanceRank"].AsInt;
			int distance = _wwwRankManager._responseData["distance"].AsInt;
			int countDistance = _wwwRankManager._responseData["distanceWeeklyCount"].AsInt;
			
			string rateDistance = ((int)(((float)rankDistance / (float)countDistance)*100)).ToString();
			DataManager.Instance._weeklyHighDistance.Value = distance;
			
			if(distance > 0){
				p._distacneRankLabel.text = rankDistance + " " + Localization.instance.Get("1Rank") + " (" + rateDistance + "%)";
			}else{
				p._distacneRankLabel.text = "- " + Localization.instance.Get("1Rank") + " ( - %)";
			}
			
			p._distanceScoreLabel.text = string.Format("{0:#,0}", distance) + "m";
			
			if(_rankMode == _distanceMode){
				_myRank = rankDistance;
				_curIdx = _wwwRankManager._responseData["curIdx"].AsInt;
			}
			
			
			_totalUserCount = _wwwRankManager._responseData["totalUserCount"].AsInt;
			
			// The remaining time is stored together with the current `Time.time` as its reference
			// point.
			p._remainingTime = _wwwRankManager._responseData["remainingTime"].AsInt;
			p._startRemainingTime = Time.time;
			
			// Rows past the end of the response are reset to dashes, so no entries from a previous
			// page remain visible.
			for(int i=0; i<_maxListLength; i++)
			{
				if(i < _wwwRankManager._responseData["rankData"].Count)
				{
					p._rankUser[i].name = "User " + (i+1).ToString();
					
					// A row with a zero score shows "-" instead of a position number. Otherwise
					// the position is _curIdx+i+1; for example, _curIdx 50 and i 2 give 53.
					if(_wwwRankManager._responseData["rankData"][i][_rankMode].AsInt > 0){
						p._rankUser[i].GetComponent<LankUser>().m_lank.text = (_curIdx + i + 1).ToString();
					}else{
						p._rankUser[i].GetComponent<LankUser>().m_lank.text = "-";
					}
					p._rankUser[i].GetComponent<LankUser>().m_name.text = _wwwRankManager._responseData["rankData"][i]["name"];
					// The score is reformatted with thousands separators, so 12345 becomes 12,345.
					p._rankUser[i].GetComponent<LankUser>().m_score.text = string.Format("{0:#,0}", int.Parse(_wwwRankManager._responseData["rankData"][i][_rankMode]) );
				}
				else{
					p._rankUser[i].name = "User " + (i+1).ToString();
					p._rankUser[i].GetComponent<LankUser>().m_lank.text = "-";
					p._rankUser[i].GetComponent<LankUser>().m_name.text = "-";
					p._rankUser[i].GetComponent<LankUser>().m_score.text = "-";
				}
				
				// Highlights the player's row. For example, with rank 53 and _curIdx 50, the match
				// is at i = 2.
				if(_curIdx+i == _myRank-1)
				{
					p._rankUser[i].transform.FindChild("Sprite (bar1)").GetComponent<UISprite>().color = new Color32(255,255,196,255);
					_myScore = _wwwRankManager._responseData["rankData"][i][_rankMode].AsInt;
				}
				else
				{
					p._rankUser[i].transform.FindChild("Sprite (bar1)").GetComponent<UISprite>().color = Color.white;
				}
			}
			
			// Scrolls to the player's row only when rank-1 falls inside [_curIdx, _curIdx+25). The
			// index (53-1)%25 = 2 equals the loop's i only when `_curIdx` is a multiple of 25.
			if(_curIdx <= _myRank-1 && _myRank-1 < _curIdx+_maxListLength){
				p.ShowMyRankList((_myRank-1) % _maxListLength);
			}
			
			_prizeCode = _wwwRankManager._responseData["prize"].AsInt;
			// Maps last week's rank to a ruby prize by tiers: 1–3 give 45000, 4–25 give 30000,
			// 26–100 give 20000, 101–300 give 15000, 301–500 give 10000, 501–1000 give 5000.
			// Anything else, including 0, gives 2500. For example, rank 120 gives 15000.
			if(_prizeCode == 1){
				_lastSumDistanceRank = _wwwRankManager._responseData["lastSumDistRank"].AsInt;
				
				_sumDistancePrizeValue = 0;
				if(1 <= _lastSumDistanceRank && _lastSumDistanceRank <= 3){
					_sumDistancePrizeValue += 45000;
				}
				else if(4 <= _lastSumDistanceRank && _lastSumDistanceRank <= 25){
					_sumDistancePrizeValue += 30000;
				}
				else if(26 <= _lastSumDistanceRank && _lastSumDistanceRank <= 100){
					_sumDistancePrizeValue += 20000;
				}
				else if(101 <= _lastSumDistanceRank && _lastSumDistanceRank <= 300){
					_sumDistancePrizeValue += 15000;
				}
				else if(301 <= _lastSumDistanceRank && _lastSumDistanceRank <= 500){
					_sumDistancePrizeValue += 10000;
				}
				else if(501 <= _lastSumDistanceRank && _lastSumDistanceRank <= 1000){
					_sumDistancePrizeValue += 5000;
				}
				else{
					_sumDistancePrizeValue += 2500;
				}
				
				
				// Uses the same tier table for the best-distance ranking, and the two prizes are
				// added separately.
				_lastDistanceRank = _wwwRankManager._responseData["lastDistRank"].AsInt;
				
				_distancePrizeValue = 0;
				if(1 <= _lastDistanceRank && _lastDistanceRank <= 3){
					_distancePrizeValue += 45000;
				}
				else if(4 <= _lastDistanceRank && _lastDistanceRank <= 25){
					_distancePrizeValue += 30000;
				}
				else if(26 <= _lastDistanceRank && _lastDistanceRank <= 100){
					_distancePrizeValue += 20000;
				}
				else if(101 <= _lastDistanceRank && _lastDistanceRank <= 300){
					_distancePrizeValue += 15000;
				}
				else if(301 <= _lastDistanceRank && _lastDistanceRank <= 500){
					_distancePrizeValue += 10000;
				}
				else if(501 <= _lastDistanceRank && _lastDistanceRank <= 1000){
					_distancePrizeValue += 5000;
				}
				else{
					_distancePrizeValue += 2500;
				}	
				
				
				// Opens the prize list, which reads the values just computed through the
				// properties above.
				_prizeList.GetComponent<UIPrizeList>().Initalize();
			}
			
			_eventPrizeCode = _wwwRankManager._responseData["eventPrize"].AsInt;
			if(_eventPrizeCode > 0){
				_eventPrize.SetActive(true);
			
				// Word order differs by language. The Korean text puts "Receive" last, and the
				// other languages put it first.
				if(Localization.instance.currentLanguage == "Korea"){
					_eventPrizeLabel.text = Localization.instance.Get("ItemName2") + " " + Localization.instance.Get("ItemTap") + " " + _eventPrizeCode + Localization.instance.Get("ItemCount") + " " + Localization.instance.Get("Receive");
				}
				else{
					_eventPrizeLabel.text = Localization.instance.Get("Receive") + " The " + Localization.instance.Get("ItemName2") + " " + Localization.instance.Get("ItemTap") + " " + _eventPrizeCode + Localization.instance.Get("ItemCount");
				}
				
				// The items are granted only in CompleteEventPrizeClear, after the server confirms
				// the claim.
				WWWRankManager.Instance.EventPrizeClearWrap(PlayerPrefs.GetString("id"),
		           this.CompleteEventPrizeClear);
			}
		}
		else{
			ShowNoInternet(true);
		}
	}
	
	/// <summary>
	/// `_prizeCode` is cleared before the server replies, so the prize list stops offering a claim
	/// at once. Rubies are credited only in CompletePrizeClear.
	/// </summary>
	public void OnClickPrizeReceive(){	
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		WWWRankManager.Instance.PrizeClearWrap(PlayerPrefs.GetString("id"),
           this.CompletePrizeClear);	
		
		_prizeCode = 0;	
	}
	
	/// <summary>
	/// Credits both prize values computed in CompleteGetRankTable and logs their sum. On failure
	/// nothing is credited.
	/// </summary>
	void CompletePrizeClear(bool state){
		if(state){
			DataManager.Instance.haveRuby.Value += _sumDistancePrizeValue;
			DataManager.Instance.haveRuby.Value += _distancePrizeValue;
			
			FiveRocksUnity.FiveRocks.TrackEvent("Economy", "GetRuby", "Prize", "ruby", _sumDistancePrizeValue + _distancePrizeValue);
		}
	}
	
	/// <summary>
	/// Adds the event item count, then zeroes it so a repeated confirmation adds nothing more.
	/// </summary>
	void CompleteEventPrizeClear(bool state){
		if(state){
			DataManager.Instance.angryModeItemCount.Value += _eventPrizeCode;
			_eventPrizeCode = 0;
		}
	}
	
	
	
	
	
	
	/// <summary>
	/// Sets the game state and slides the panel to the centre. It enters from x = +1000 when coming
	/// from the main menu and from x = -1000 otherwise.
	/// </summary>
	private void Show(){
		GameManager.Instance.m_gameState = GameManager.EGameState.Rank;
		
		print(UIController.Instance.m_prevUIScene);
		
		if (UIController.Instance.m_prevUIScene == UIController.EUIScene.MainMenu)
		{
			gameObject.GetComponent<TweenPosition>().from = new Vector3(1000.0f, 0.0f, 0.0f);
		}
		else
		{
			gameObject.GetComponent<TweenPosition>().from = new Vector3(-1000.0f, 0.0f, 0.0f);
		}
		
		gameObject.GetComponent<TweenPosition>().to = new Vector3(0.0f, 0.0f, 0.0f);
		gameObject.GetComponent<TweenPosition>().enabled = true;
		gameObject.GetComponent<TweenPosition>().Reset();
		gameObject.GetComponent<TweenPosition>().Play(true);
		
		Localization localization = Localization.instance;

		_titleLabel.text				= localization.Get("Title");
		_readyLabel.text				= localization.Get("Ready");
		
		GameManager.Instance.Initalize();
		
		// Any recorded play turns the tutorial flag off after the game manager has been
		// reinitialised.
		if(DataManager.Instance.gamePlayCount.Value != 0){
			GameManager.Instance.isTutorialState = false;
		}	
		
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.Button);
	}
	
	/// <summary>
	/// A true result marks the id as known on the rank manager before requesting the table.
	/// </summary>
	void CompleteContainsId(bool state){
		if(state){
			WWWRankManager.Instance._isContainsId = true;
			
			ShowMyRankTable();
		}
		else{
			print("NoInternet");

			ShowNoInternet(true);
		}
	}
	
	/// <summary>
	/// Shows the name box with its input already focused.
	/// </summary>
	void FailedContainsId(){
		_nameInputObject.SetActive(true);
		_nameInputObject.transform.FindChild("Input").GetComponent<UIInput>().isSelected = true;
	}
	
	/// <summary>
	/// Refetches the page starting at the current `_curIdx` in the current `_rankMode`.
	/// </summary>
	public void ReGetRankTable(){
		_wwwRankManager.GetRankTableWrap(_rankMode, _curIdx, _maxListLength,
                  this.CompleteGetRankTable);
	}
	
	public void SceneLoad()
	{
		UIController.Instance.SetLoadingProgress(1.0f);
	}
	
	/// <summary>
	/// Escape closes an open popup first. Only with no popup does it leave the screen for the main
	/// menu.
	/// </summary>
	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (UIController.Instance.m_popup == null)
                MainButtonClick();
			else
			{
                Destroy(UIController.Instance.m_popup);
			}
		}
	}
	
	

	/// <summary>
	/// Slides out to the right, then switches scenes after the tween duration.
	/// </summary>
	private void MainButtonClick()
	{
		gameObject.GetComponent<TweenPosition>().from	= new Vector3(0.0f, 0.0f, 0.0f);
		gameObject.GetComponent<TweenPosition>().to		= new Vector3(1000.0f, 0.0f, 0.0f);
		
		gameObject.GetComponent<TweenPosition>().Reset();
		gameObject.GetComponent<TweenPosition>().Play(true);
		
		StartCoroutine(SwitchMainScene());
		
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.Button);
	}
	
	private IEnumerator SwitchMainScene()
	{
		// Waiting exactly the tween duration means the scene changes once the slide has finished.
		yield return new WaitForSeconds(gameObject.GetComponent<TweenPosition>().duration);
		
		UIController.Instance.SwitchScene(UIController.EUIScene.MainMenu);
	}
	
	/// <summary>
	/// Slides out to the left, lowers the opening music, and switches to the store after the slide.
	/// </summary>
	private void ReadyButtonClick()
	{
		gameObject.GetComponent<TweenPosition>().from	= new Vector3(0.0f, 0.0f, 0.0f);
		gameObject.GetComponent<TweenPosition>().to		= new Vector3(-1000.0f, 0.0f, 0.0f);
		
		gameObject.GetComponent<TweenPosition>().Reset();
		gameObject.GetComponent<TweenPosition>().Play(true);
		
		StartCoroutine(SwitchStoreScene());
		
		SoundManager.Instance.BGMVolume(SoundManager.EBGM.Opening, 0.4f, 1.0f, 1.0f);
		
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.Button);
	}
	
	private IEnumerator SwitchStoreScene()
	{
		yield return new WaitForSeconds(gameObject.GetComponent<TweenPosition>().duration);
		
		UIController.Instance.SwitchScene(UIController.EUIScene.Store);
	}
	
	private void TutorialButtonClick()
	{
		gameObject.GetComponent<TweenPosition>().from	= new Vector3(0.0f, 0.0f, 0.0f);
		gameObject.GetComponent<TweenPosition>().to		= new Vector3(-1000.0f, 0.0f, 0.0f);
		
		gameObject.GetComponent<TweenPosition>().Reset();
		gameObject.GetComponent<TweenPosition>().Play(true);
		
		StartCoroutine(SwitchTutorialGameScene());		
		
		SoundManager.Instance.BGMVolume(SoundManager.EBGM.Opening, 0.4f, 1.0f, 1.0f);
		
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.Button);
	}
	
	/// <summary>
	/// The tutorial flag is set after the switch call, at the end of the tween wait.
	/// </summary>
	private IEnumerator SwitchTutorialGameScene()
	{
		yield return new WaitForSeconds(gameObject.GetComponent<TweenPosition>().duration);
		
		UIController.Instance.SwitchScene(UIController.EUIScene.Game);
		GameManager.Instance.isTutorialState = true;
	}
	
	/// <summary>
	/// Checks the typed name with the server. Success leads into the my-rank chain, and failure
	/// keeps the box open.
	/// </summary>
	private void OnClickNameInputResterButton(){	
		_wwwRankManager.ContainsNameWrap(_nameInputObject.transform.FindChild("Input").GetComponent<UIInput>().value,
			this.CompleteContainsName,
			this.FailedContainsName);
	}
	
	private void ShowNoInternet(bool state){
		if(state == true){
			_noInternet.SetActive(true);
		}
		else{
			_noInternet.SetActive(false);
		}
	}
	
	private void OnClickPrizeList(){
		_prizeList.GetComponent<UIPrizeList>().Initalize();
	}
	
	/// <summary>
	/// Saves the rank and computes the start of its page. For example, rank 53 gives ((52)/25)*25 =
	/// 50, so the page covers ranks 51–75.
	/// </summary>
	private void CompleteGetMyRank(bool state){
		if(state){
			_myRank = _wwwRankManager._responseData[0]["rank"].AsInt;
			PlayerPrefs.SetInt("rank", _myRank);
			_curIdx = ((_myRank - 1) / _maxListLength) * _maxListLength;
			
			_wwwRankManager.GetRankListWrap(_rankMode, _curIdx, _maxListLength,
	                  this.CompleteRankListSumDistance);
		}
	}
	
	/// <summary>
	/// Renders rows like CompleteGetRankTable, but here the response is a flat row array and scores
	/// are shown as raw text. It then requests the weekly count.
	/// </summary>
	private void CompleteRankListSumDistance(bool state){
		if(state){
			if(_rankPanel == null){
				_rankPanel = NGUITools.AddChild(gameObject, Resources.Load("NGUI UI/Prefeb/Rank Panel Manager") as GameObject);
				_rankPanel.GetComponent<RankPanelManager>().CreateRankList(_maxListLength);
			}
			
			RankPanelManager p = _rankPanel.GetComponent<RankPanelManager>();
		
			for(int i=0; i<_maxListLength; i++)
			{
				if(i < _wwwRankManager._responseData.Count)
				{
					p._rankUser[i].name = "User " + (i+1).ToString();
					p._rankUser[i].GetComponent<LankUser>().m_lank.text = (_curIdx + i + 1).ToString();
					p._rankUser[i].GetComponent<LankUser>().m_name.text = _wwwRankManager._responseData[i]["name"];
					p._rankUser[i].GetComponent<LankUser>().m_score.text = _wwwRankManager._responseData[i][_rankMode];
				}
				else
				{
					p._rankUser[i].name = "User " + (i+1).ToString();
					p._rankUser[i].GetComponent<LankUser>().m_lank.text = "-";
					p._rankUser[i].GetComponent<LankUser>().m_name.text = "-";
					p._rankUser[i].GetComponent<LankUser>().m_score.text = "-";
				}
				
				if(_curIdx+i == _myRank-1)
				{
					p._rankUser[i].transform.FindChild("Sprite (bar1)").GetComponent<UISprite>().color = new Color32(255,255,196,255);
					_myScore = _wwwRankManager._responseData[i][_rankMode].AsInt;
				}
				else
				{
					p._rankUser[i].transform.FindChild("Sprite (bar1)").GetComponent<UISprite>().color = Color.white;
				}
			}
			
			if(_curIdx <= _myRank-1 && _myRank-1 < _curIdx+_maxListLength){
				p.ShowMyRankList((_myRank-1) % _maxListLength);
			}
			
			_wwwRankManager.GetWeeklyActivationCountSumDistanceWrap(
				this.CompleteGetWeeklyActivationCountSumDistance);
		}
	}
	
	private void CompleteGetWeeklyActivationCountSumDistance(bool state){
		if(state){
			print(_myRank + "th (" + _myRank + "/" + (string)_wwwRankManager._responseData["count"] + ")");
			
			// Rank divided by the weekly count as a float, truncated to a percentage. For example,
			// rank 53 of 1000 gives 5.
			string rateKo = ((int)((_myRank / _wwwRankManager._responseData["count"].AsFloat)*100)).ToString();
			
			_rankPanel.GetComponent<RankPanelManager>()._sumDistanceRankLabel.text = _myRank + "th (" + rateKo + "%)";
			_rankPanel.GetComponent<RankPanelManager>()._sumDistanceScoreLabel.text = _myScore.ToString() + "m";
			
			_wwwRankManager.GetTotalActivationCountSumDistanceWrap(
				this.CompleteGetTotalActivationCountSumDistance);
		}
	}

	private void CompleteGetTotalActivationCountSumDistance(bool state){
		if(state){
			_totalUserCount = _wwwRankManager._responseData["count"].AsInt;
		}
	}
	
	/// <summary>
	/// Only a true result hides the box and requests the rank. A false result leaves the box as it
	/// is.
	/// </summary>
	private void CompleteContainsName(bool state){
		if(state){
			_nameInputObject.SetActive(false);
			
			WWWRankManager.Instance.GetMyRankWrap(_rankMode.ToString(),
                                                  this.CompleteGetMyRank);
		}
	}
	
	/// <summary>
	/// Keeps the name box open and focused so another name can be tried.
	/// </summary>
	private void FailedContainsName(){
		_nameInputObject.SetActive(true);
		_nameInputObject.transform.FindChild("Input").GetComponent<UIInput>().isSelected = true;
	}
}
