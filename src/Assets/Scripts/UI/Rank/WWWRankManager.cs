/*
 * Talks to the ranking server. Each public Wrap method packs its arguments into a form and starts
 * the Request coroutine, which posts the form to m_serverUrl plus an action name and reports back
 * through the callbacks. Once a response arrives, its parsed JSON is stored in _responseData
 * before any callback runs, so a callback can read the reply it was called for. The component is a
 * scene singleton reached through Instance, which creates a host object when none exists, and
 * every request runs as one of its coroutines.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

//주간 랭킹 서버 통신
public class WWWRankManager : MonoBehaviour {
	private static WWWRankManager _instance;

	/// <summary>
	/// Looks for a component already in the scene before making a new one, so a manager placed in
	/// the scene with its server address set is the one that gets used.
	/// </summary>
	public static WWWRankManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(WWWRankManager)) as WWWRankManager;
				if (_instance == null) {
					_instance = new GameObject("WWW Rank Manager").AddComponent<WWWRankManager>();
				}
			}
			return _instance;
		}
	}

	public delegate void CompleteDelegate(bool state);
	public delegate void FailedDelegate();

	//랭킹 서버 주소 (씬에서 설정)
	public string m_serverUrl = "http://127.0.0.1:8080/";

	public WWW _www;
	public JSONNode _responseData;
	public bool _isContainsId;

	/// <summary>
	/// Drops the cached reference, so a call to Instance after this looks the manager up again.
	/// </summary>
	public void OnApplicationQuit() {
		_instance = null;
	}

	//등록된 아이디인지 (없으면 a_failed)
	public void ContainsIdWrap(string a_id, CompleteDelegate a_complete, FailedDelegate a_failed) {
		WWWForm form = new WWWForm();
		form.AddField("id", a_id);
		StartCoroutine(Request("containsId", form, a_complete, a_failed));
	}

	//이름 등록 (이미 있는 이름이면 a_failed)
	public void ContainsNameWrap(string a_name, CompleteDelegate a_complete, FailedDelegate a_failed) {
		WWWForm form = new WWWForm();
		form.AddField("id", PlayerPrefs.GetString("id"));
		form.AddField("name", a_name);
		StartCoroutine(Request("containsName", form, a_complete, a_failed));
	}

	public void GetMyRankWrap(string a_mode, CompleteDelegate a_complete) {
		WWWForm form = new WWWForm();
		form.AddField("id", PlayerPrefs.GetString("id"));
		form.AddField("mode", a_mode);
		StartCoroutine(Request("myRank", form, a_complete, null));
	}

	public void GetRankListWrap(string a_mode, int a_idx, int a_length, CompleteDelegate a_complete) {
		WWWForm form = new WWWForm();
		form.AddField("mode", a_mode);
		form.AddField("idx", a_idx);
		form.AddField("length", a_length);
		StartCoroutine(Request("rankList", form, a_complete, null));
	}

	//a_idx -1: 내 순위가 있는 페이지, 0: 1위부터
	public void GetRankTableWrap(string a_mode, int a_idx, int a_length, CompleteDelegate a_complete) {
		WWWForm form = new WWWForm();
		form.AddField("id", PlayerPrefs.GetString("id"));
		form.AddField("mode", a_mode);
		form.AddField("idx", a_idx);
		form.AddField("length", a_length);
		StartCoroutine(Request("rankTable", form, a_complete, null));
	}

	public void GetWeeklyActivationCountSumDistanceWrap(CompleteDelegate a_complete) {
		WWWForm form = new WWWForm();
		form.AddField("mode", "sumDistance");
		StartCoroutine(Request("weeklyCount", form, a_complete, null));
	}

	public void GetTotalActivationCountSumDistanceWrap(CompleteDelegate a_complete) {
		WWWForm form = new WWWForm();
		form.AddField("mode", "sumDistance");
		StartCoroutine(Request("totalCount", form, a_complete, null));
	}

	public void PrizeClearWrap(string a_id, CompleteDelegate a_complete) {
		WWWForm form = new WWWForm();
		form.AddField("id", a_id);
		StartCoroutine(Request("prizeClear", form, a_complete, null));
	}

	public void EventPrizeClearWrap(string a_id, CompleteDelegate a_complete) {
		WWWForm form = new WWWForm();
		form.AddField("id", a_id);
		StartCoroutine(Request("eventPrizeClear", form, a_complete, null));
	}

	//이번 주 최고 기록 등록
	public void RegisterRecordWrap(string a_id, int a_sumDistance, int a_distance, CompleteDelegate a_complete) {
		WWWForm form = new WWWForm();
		form.AddField("id", a_id);
		form.AddField("sumDistance", a_sumDistance);
		form.AddField("distance", a_distance);
		StartCoroutine(Request("registerRecord", form, a_complete, null));
	}

	/// <summary>
	/// Callbacks: a_complete(true) on success and a_complete(false) on a network error. A server
	/// result of false goes to a_failed when one is given, otherwise to a_complete(false). Either
	/// callback may be null.
	/// </summary>
	IEnumerator Request(string a_action, WWWForm a_form, CompleteDelegate a_complete, FailedDelegate a_failed) {
		//동시에 여러 요청이 있어도 각자 자기 응답을 읽는다 (_www 는 마지막 요청)
		WWW www = _www = new WWW(m_serverUrl + a_action, a_form);
		yield return www;

		// A network error skips a_failed even when one is passed, so a_failed only ever hears a
		// refusal from the server.
		if (www.error != null) {
			Debug.Log("WWWRankManager " + a_action + " : " + www.error);
			if (a_complete != null)
				a_complete(false);
			yield break;
		}

		_responseData = JSONNode.Parse(www.text);

		//아이디 없음, 이름 중복 (실패 콜백이 없으면 false)
		if (_responseData["result"] != null && !_responseData["result"].AsBool) {
			if (a_failed != null)
				a_failed();
			else if (a_complete != null)
				a_complete(false);
			yield break;
		}

		if (a_complete != null)
			a_complete(true);
	}
}
