/*
 * Runs a scene state machine for the UI. Each frame Update calls the current step delegate, and
 * the steps cycle through load, waiting on loading progress, run, unload and cleanup, then load
 * again. m_uiControllers is indexed by EUIScene value, so its element order must match the enum.
 * SwitchScene only records the target, and the run step picks up the change on a later frame.
 */
using UnityEngine;

public class UIController : MonoBehaviour {
	public enum EUIScene {
		Logo,
		Opening1,
		Opening2,
		Opening3,
		MainMenu,
		Tutorial,
		Game,
		GameOver,
		Store,
		Rank,
		EvviniaLogo,
		Quest,
		Stats
	};
	delegate void UpdateDelegate();

	private static UIController _instance;
	public GameObject m_popup;
	public EUIScene m_prevUIScene;
	private EUIScene m_curUIScene;
	private EUIScene m_nextUIScene;
	public GameObject[] m_uiControllers;

	public GameObject m_facebookLankPanel;
	
	/// <summary>
	/// Lazy singleton. It reuses a UIController found in the scene, or creates a new GameObject
	/// carrying one.
	/// </summary>
	public static UIController Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(UIController)) as UIController;
				if (_instance == null) {
					_instance = new GameObject("UI Controller").AddComponent<UIController>();
				}
			}
			return _instance;
		}
	}

	private UpdateDelegate updateSceneDelegate;
	private float m_loadingProgress;

	/// <summary>
	/// Nothing changes here. UpdateSceneRun sees that m_nextUIScene differs and starts unloading,
	/// so if this is called twice before then, the last target wins.
	/// </summary>
	public void SwitchScene(EUIScene _uiScene) {
		m_prevUIScene = m_curUIScene;
		m_nextUIScene = _uiScene;
	}

	public void SetLoadingProgress(float amount) {
		m_loadingProgress = amount;
	}

	// Use this for initialization
	void Start () {
	    if(Application.systemLanguage == SystemLanguage.Korean)
	    {
	        Localization.instance.currentLanguage = "Korea";
	    }
	    else if(Application.systemLanguage == SystemLanguage.Chinese)
	    {
	        Localization.instance.currentLanguage = "Chines";
	    }
	    else
	    {
	        Localization.instance.currentLanguage = "English";
	    }

		Application.targetFrameRate = 60;

		// Deactivates every scene object so that only the one chosen in UpdateSceneLoad becomes
		// visible.
		for(int i = 0; i < m_uiControllers.Length; ++i)
		{
		    NGUITools.SetActive(m_uiControllers[i],false);
		}

	    NGUITools.SetActive(m_facebookLankPanel,true);

		m_nextUIScene = EUIScene.Opening1;
		updateSceneDelegate = UpdateSceneLoad;
		// Starting at 1.0 lets the first scene pass the loading-screen step without waiting.
		m_loadingProgress = 1.0f;
	}
	
	// Update is called once per frame
	void Update () {
		if (updateSceneDelegate != null) {
			updateSceneDelegate();
		}
	}
	
	private void UpdateSceneLoad() {
		NGUITools.SetActive(m_uiControllers[(int)m_nextUIScene],true);
		m_uiControllers[(int)m_nextUIScene].SendMessage("SceneLoad");
		m_uiControllers[(int)m_nextUIScene].SendMessage("SetActivity",true);
		
		m_curUIScene = m_nextUIScene;
		updateSceneDelegate = UpdateSceneLoadingScreen;

	}

	/// <summary>
	/// After cleanup resets progress to 0, this step holds until SetLoadingProgress is given a
	/// value of 1.0 or more.
	/// </summary>
	private void UpdateSceneLoadingScreen() {
		if (m_loadingProgress >= 1.0f) {
			updateSceneDelegate = UpdateSceneRun;
			m_loadingProgress = 0.0f;
		}
	}

	private void UpdateSceneRun() {
		if (m_curUIScene != m_nextUIScene) {
			updateSceneDelegate = UpdateSceneUnload;
		}
	}

	private void UpdateSceneUnload() {

			// The check skips the messages when the scene object is already inactive.
			if(m_uiControllers[(int)m_curUIScene].active)
			{
				m_uiControllers[(int)m_curUIScene].SendMessage("SetActivity",false);
		    	NGUITools.SetActive(m_uiControllers[(int)m_curUIScene],false);
			}
		updateSceneDelegate = UpdateSceneCleanup;
	}

	/// <summary>
	/// Runs between unload and the next load, so a switch from Game to Store takes several frames:
	/// run, unload, cleanup, load, then loading.
	/// </summary>
	private void UpdateSceneCleanup() {
		System.GC.Collect();
		updateSceneDelegate = UpdateSceneLoad;
		m_loadingProgress = 0.0f;
	}

	void ClickSoundPlay()
	{
	    SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
	}

	void ButtonSoundPlay()
	{
	    SoundManager.Instance.PlayEffect(SoundManager.EEffect.Button);
	}

	public void CreateMessageBox(string aKey) {
        SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		m_popup = NGUITools.AddChild(GameObject.Find("Popup Pos"), Resources.Load("NGUI UI/Prefeb/UI Popup Ok") as GameObject);
		m_popup.GetComponent<UIPopup>().titleLabelKey.key = " ";
		m_popup.GetComponent<UIPopup>().explanationLabelKey.key = "CompletePayment";
		m_popup.GetComponent<UIPopup>().submitLabelKey.key = "Ok";
		m_popup.GetComponent<UIPopup>().SetClickDelegate(ClickDelegate);
	}

	void ClickDelegate(UIPopupState state) {
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
	}
	
}
