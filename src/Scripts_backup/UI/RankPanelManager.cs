/*
 * Drives a rank panel. A one-second repeating timer redraws a countdown label. Each frame, the
 * draggable rank list is checked for over-scrolling, which pages the parent UIRankPanelManager's
 * current index by one list length and asks it to reload the table. While that reload's
 * WWWRankManager request is unfinished, dragging is disabled; once it is done the list is reset
 * and dragging re-enabled. Toggle and button handlers switch the parent's rank mode or table and
 * reload it.
 */
using UnityEngine;

public class RankPanelManager : MonoBehaviour {
	#region  변수 정의
	[SerializeField]
	public UILabel				_sumDistanceRankLabel;
	[SerializeField]
	public UILabel				_sumDistanceScoreLabel;
	[SerializeField]
	public UILabel				_distacneRankLabel;
	[SerializeField]
	public UILabel				_distanceScoreLabel;
	[SerializeField]
	public UILabel				_remainingTimeLabel;
	[SerializeField]
	private UIToggle			_sumDistanceRankToggle;
	[SerializeField]
	private UIToggle			_hightDistanceRankToggle;
	/// <summary>
	/// Cached in Awake, so it is set before Update reads its _www request.
	/// </summary>
	private WWWRankManager		_wwwRankManager;
	private UIRankPanelManager	_uiRankPanelManager;
	[HideInInspector]
	public GameObject[]			_rankUser;
	[HideInInspector]
	public int					_remainingTime		= 0;
	private GameObject			_rankGridPanelObject;
	private UIPanel				_rankGridPanel;
	private UIDraggablePanel	_rankGridDraggablePanel;
	/// <summary>
	/// Set when a page change has requested a reload; it blocks further page changes until the
	/// request finishes and the list is reset.
	/// </summary>
	private bool				_isResetRank		= false;
	[HideInInspector]
	public float				_startRemainingTime	= 0;
	/// <summary>
	/// Row height in pixels, used both to stack created rows and to turn a rank index into a scroll
	/// offset.
	/// </summary>
	private readonly int		_listHeihgt			= 44;
	/// <summary>
	/// How far the list must be pushed past its constraint before a page change triggers.
	/// </summary>
	private readonly int		_limitOverScroll	= 70;
	#endregion
	
	void Awake ()
	{
		_wwwRankManager			= WWWRankManager.Instance;
	}

	void Start ()
	{
		_uiRankPanelManager		= transform.parent.GetComponent<UIRankPanelManager> ();
		_rankGridPanelObject	= transform.FindChild ("Rank Left").FindChild ("Lank Grid Panel").gameObject;
		_rankGridPanel			= _rankGridPanelObject.GetComponent<UIPanel> ();
		_rankGridDraggablePanel	= _rankGridPanelObject.GetComponent<UIDraggablePanel> ();
		// Opens on the summed-distance ranking tab.
		_sumDistanceRankToggle.value = true;
		// Calls CalcuRemainingTime at once and then every second.
		InvokeRepeating ("CalcuRemainingTime", 0, 1);
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 offset = _rankGridPanel.CalculateConstrainOffset (_rankGridDraggablePanel.bounds.min, _rankGridDraggablePanel.bounds.max);

		// Paging back needs _curIdx above zero. Paging forward needs the user count to reach the
		// end of the next page: with _maxListLength 20, _curIdx 40 and 60 users, 60 >= 60 allows
		// moving to 60.
		if (offset.y > _limitOverScroll && _isResetRank == false && _uiRankPanelManager._curIdx > 0)
		{
			_uiRankPanelManager._curIdx -= _uiRankPanelManager._maxListLength;
			transform.parent.GetComponent<UIRankPanelManager> ().ReGetRankTable ();
			_isResetRank = true;
		}
		else if (offset.y < -_limitOverScroll && _isResetRank == false
		         && _uiRankPanelManager._totalUserCount >= _uiRankPanelManager._curIdx + _uiRankPanelManager._maxListLength)
		{
			_uiRankPanelManager._curIdx += _uiRankPanelManager._maxListLength;
			transform.parent.GetComponent<UIRankPanelManager> ().ReGetRankTable ();
			_isResetRank = true;
		}

		// Until the request completes the list cannot be dragged, so the old page cannot trigger
		// another page change.
		if (_isResetRank == true && _wwwRankManager._www != null)
		{
			if (_wwwRankManager._www.isDone == false)
			{
				_rankGridDraggablePanel.enabled = false;
			}
			else
			{
				// Snaps the list back inside its bounds so the new page starts without the
				// over-scroll that triggered it.
				_rankGridDraggablePanel.ResetPosition ();
				_rankGridDraggablePanel.enabled = true;
				_isResetRank = false;
			}
		}
	}

	private void CalcuRemainingTime ()
	{
		// Seconds left are _remainingTime minus game time since _startRemainingTime, clamped at
		// zero. For example, 90061 seconds splits into 1 day, 1 hour, 1 minute and 1 second, shown
		// as 1, the localized Days word, then 01:01:01.
		int remainingTime		= Mathf.Max(0, _remainingTime - (int)(Time.time - _startRemainingTime));
		int remainingDay		= remainingTime / 86400;
		int remainingHasDay		= remainingTime % 86400;
		int remainingHour		= remainingHasDay / 3600;
		int remainingHasHour	= remainingHasDay % 3600;
		int remainingMinute		= remainingHasHour / 60;
		int remainingHasMinute	= remainingHasHour % 60;
		int remainingSecond		= remainingHasMinute;
		string timeText			= string.Empty;
		timeText += remainingDay + " " + Localization.instance.Get ("Days") + " ";
		// Hours, minutes and seconds are zero-padded to two digits; days are not padded.
		timeText += (remainingHour >= 10 ? remainingHour.ToString () : "0" + remainingHour.ToString ()) + ":";
		timeText += (remainingMinute >= 10 ? remainingMinute.ToString () : "0" + remainingMinute.ToString ()) + ":";
		timeText += remainingSecond >= 10 ? remainingSecond.ToString () : "0" + remainingSecond.ToString ();
		_remainingTimeLabel.text = timeText;
	}

	private void CloseButtonClick ()
	{
		SoundManager.Instance.PlayEffect (SoundManager.EEffect.UIClick);
		Destroy (gameObject);
	}

	public void CreateRankList (int length)
	{
		_rankUser				= new GameObject[length];

		for (int i = 0 ; i < _rankUser.Length ; ++i)
		{
			// Each row is created from the prefab under the object named Lank User Grid and
			// shifted down 44 pixels per index, so row 3 sits 132 below row 0.
			_rankUser[i]		= NGUITools.AddChild (GameObject.Find ("Lank User Grid"), Resources.Load ("NGUI UI/Prefeb/Lank User1")as GameObject);
			_rankUser[i].transform.localPosition -= new Vector3 (0, _listHeihgt * i);
		}
	}



	public void ShowMyRankList (int idx)
	{
		// Scrolls so the given row sits two rows from the top: idx 10 gives (10-2)*44 = 352. The
		// result is clamped to 0..880, which is 20 rows.
		int height	= (idx - 2) * _listHeihgt;

		if (height < 0)
		{
			height	= 0;
		}
		else if (height > _listHeihgt * 20)
		{
			height	= _listHeihgt * 20;
		}

		// This can be called before Start has cached the grid object, so in that case the object
		// is looked up directly.
		if (_rankGridPanelObject == null)
		{
			SpringPanel.Begin (transform.FindChild ("Rank Left").FindChild ("Lank Grid Panel").gameObject, new Vector3 (0, height), 100f);
		}
		else
		{
			SpringPanel.Begin (_rankGridPanelObject, new Vector3 (0, height), 100f);
		}
	}

	private void OnClickMyRankButton ()
	{
		_uiRankPanelManager.ShowMyRankTable ();
	}

	private void OnClickTopRankButton ()
	{
		_uiRankPanelManager.ShowTopRankTable ();
	}

	private void OnClickHightDistancRankToggle ()
	{
		// Acts only when the mode actually changes, then reloads the player's own ranking in the
		// new mode.
		if (_uiRankPanelManager._rankMode != _uiRankPanelManager._distanceMode)
		{
			_hightDistanceRankToggle.value	= true;
			_uiRankPanelManager._rankMode	= _uiRankPanelManager._distanceMode;
			_uiRankPanelManager.ShowMyRankTable ();
		}
	}

	private void OnClickSumDistanceRankToggle ()
	{
		// Same as the distance toggle, for the summed-distance mode.
		if (_uiRankPanelManager._rankMode != _uiRankPanelManager._sumDistanceMode)
		{
			_sumDistanceRankToggle.value	= true;
			_uiRankPanelManager._rankMode	= _uiRankPanelManager._sumDistanceMode;
			_uiRankPanelManager.ShowMyRankTable ();
		}
	}
}
