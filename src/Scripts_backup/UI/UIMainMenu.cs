using UnityEngine;
using System.Collections;

public class UIMainMenu : MonoBehaviour {
	delegate void UpdateDelegate();
	UpdateDelegate updateSceneDelegate;
	
	static UIMainMenu _instance;
	
	public GameObject m_panelFadeInOut;
	public GameObject m_spriteAngryBaba;
	public GameObject m_menu;
	public GameObject m_pigmentCompany;

	
	public UIToggle m_soundButton;
	public GameObject gameCenter;
	public GameObject m_facebookLankButton;
	public GameObject m_freeRuby;
	public GameObject m_moreGames;
	public UIInput _uiNameInput;
	public GameObject _okButton;
	
	
	float m_spriteAngryBabaDuration;
	
	Color m_padeColor = new Color(1.0f,1.0f,1.0f, 1.0f);
	readonly float m_fadeInOutTime = 2.0f;
	
	public static UIMainMenu Instance {
		get {return _instance;}
	}
	
	void Awake()
	{	
		_instance = this;		
	}
	
	void Start()
	{
	}
	
	public void SetActivity(bool _state)
	{
		if(_state)
		{
			m_spriteAngryBaba.GetComponent<TweenPosition>().Play(true);
			m_menu.GetComponent<TweenPosition>().Play(true);
			m_pigmentCompany.GetComponent<TweenPosition>().Play(true);
			
			
			StartCoroutine(MainMenu());
			updateSceneDelegate = UpdateSceneFadeIn;
			m_spriteAngryBabaDuration
				= m_spriteAngryBaba.GetComponent<TweenPosition>().duration;
			
			if(SoundManager.Instance.bSoundOn)
			{
				m_soundButton.value = false;
			}
			else
			{
				m_soundButton.value = true;
			}

			#if UNITY_ANDROID
			if(FiveRocksUnity.FiveRocks.HasPlacementContent("After Splash"))
			{				
				FiveRocksUnity.FiveRocks.ShowPlacementContent("After Splash");	
			}
			else
			{
			}
			#endif

			NGUITools.SetActive(gameCenter, false);
			NGUITools.SetActive(m_facebookLankButton, false);

			m_spriteAngryBaba.GetComponent<UISprite>().spriteName = "title";
			m_spriteAngryBaba.GetComponent<UISprite>().width = 500;
			m_spriteAngryBaba.GetComponent<UISprite>().height = 280;

			NGUITools.SetActive(m_freeRuby, false);

			#if UNITY_ANDROID
			NGUITools.SetActive(m_moreGames, false);
			#endif
		}
	}
	
	IEnumerator MainMenu()
	{
		yield return new WaitForSeconds(m_spriteAngryBaba.GetComponent<TweenPosition>().duration);
		GameManager.Instance.MainMenu();
	}

	public void SceneLoad()
	{
		UIController.Instance.SetLoadingProgress(1.0f);
	}
	
	void Update () 
	{
		if(updateSceneDelegate != null)
		{
			updateSceneDelegate();
		}
		
		
		if(Input.GetKeyUp (KeyCode.Escape))
		{
			if(UIController.Instance.m_popup == null)
			{
				UIController.Instance.m_popup = NGUITools.AddChild(GameObject.Find("Popup Pos"), Resources.Load("NGUI UI/Prefeb/UI Popup Ok Cancel") as GameObject);
				UIController.Instance.m_popup.GetComponent<UIPopup>().titleLabelKey.key = "GameQuitTitle";
				UIController.Instance.m_popup.GetComponent<UIPopup>().explanationLabel.text = Localization.instance.Get("GameQuitExplan");
				UIController.Instance.m_popup.GetComponent<UIPopup>().submitLabelKey.key = "Quit";
				UIController.Instance.m_popup.GetComponent<UIPopup>().cancelLabelKey.key = "Cancel";
				UIController.Instance.m_popup.GetComponent<UIPopup>().SetClickDelegate(GameQuitDelegate);
			}
			else
			{
				Destroy(UIController.Instance.m_popup);
			}
		}
	}

	void GameQuitDelegate(UIPopupState state)
	{
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		if(state == UIPopupState.SUBMIT)
		{
			AndroidManager.Instance.AppExit();
		}
	}
	
	void UpdateSceneFadeIn()
	{
		NGUITools.SetActive(m_panelFadeInOut, true);
		m_padeColor.a -= Time.deltaTime / m_fadeInOutTime * 2.0f;
		if(m_padeColor.a <= 0.0f)
		{
			updateSceneDelegate = UpdateSceneRun;
			m_padeColor.a = 0.0f;
			NGUITools.SetActive(m_panelFadeInOut, false);
		}
		m_panelFadeInOut.renderer.material.color = m_padeColor;
	}
	
	void UpdateSceneRun()
	{
	}
	
	
	
	void StartButtonClick()
	{
		StartCoroutine(SwitchSceneDuration());
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
	}
	
	IEnumerator SwitchSceneDuration()
	{
		m_spriteAngryBaba.GetComponent<TweenPosition>().Play(false);
		m_menu.GetComponent<TweenPosition>().Play(false);
		m_pigmentCompany.GetComponent<TweenPosition>().Play(false);
		
		
		yield return new WaitForSeconds(m_spriteAngryBabaDuration);
		UIController.Instance.SwitchScene(UIController.EUIScene.Rank);
	}
	
	void SoundClick()
	{
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		if(m_soundButton.value)
		{		
			SoundManager.Instance.Mute();
		}
		else
		{
			SoundManager.Instance.UnMute();
		}
	}

	
	void MoreGame()
	{
	}
}
