/*
 * Runs the store screen. SetActivity(true) slides the panel in from the right, sets the game state
 * to Store, selects the skill tab, fills the localized labels and resets GameManager. It also
 * decides the ads, the promotion button, the lucky in-app popup and the install-reward popup.
 * SetActivity(false) only hides the banner. The click methods slide the same TweenPosition out to
 * the left or right and start a coroutine that waits the tween's duration before switching scenes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIStore : MonoBehaviour {
	public UILabel m_angryPoint;

	/// <summary>
	/// m_taps and m_panels are parallel arrays indexed by ETap values, so m_panels needs at least
	/// as many entries as m_taps.
	/// </summary>
	public GameObject[] m_taps;
	public GameObject[] m_panels;
	public GameObject[] m_inappPurchases;

	public UILabel rankLabel;
	public UILabel startLabel;

    [SerializeField]
    private GameObject _toastOnButton;

    [SerializeField]
    private GameObject _luckyInappPopup;
    /// <summary>
    /// Set once the lucky popup has been shown and never cleared in this class, so that popup
    /// appears at most once per lifetime of this component.
    /// </summary>
    private bool _isShowLunckyInapp;

	/// <summary>
	/// The order matters because these values are used as array indices; ap gets no label in
	/// SetActivity.
	/// </summary>
	private enum ETap {
		skill,
		item,
		skin,
		acheive,
		stats,
		ap
	}


	public void SetActivity(bool _state) {

		if(_state)
		{
            AdManager.ShowBannerAd();

		    // Ads use play count minus one: an interstitial shows when that index exceeds 11 and
		    // divides by 6, e.g. count 13 gives 12 (shown), count 19 gives 18 (shown), count 16
		    // gives 15 (not shown).
		    int index = DataManager.Instance.gamePlayCount.Value - 1;
		    if(index > 11 && index % 6 == 0) {
                AdManager.ShowInterstitialAdmob();
		    }
            // State Change
		    GameManager.Instance.m_gameState = GameManager.EGameState.Store;

		    // TweenPosition
		    gameObject.GetComponent<TweenPosition>().from = new Vector3(1000.0f, 0.0f, 0.0f);
		    gameObject.GetComponent<TweenPosition>().to = new Vector3(0.0f, 0.0f, 0.0f);
		    gameObject.GetComponent<TweenPosition>().Reset();
		    gameObject.GetComponent<TweenPosition>().Play(true);

		    // The skill tab is forced on each time the store opens, then each panel's visibility
		    // is matched to its tab's toggle.
		    m_taps[(int)ETap.skill].GetComponent<UIToggle>().value = true;
		    for(int i = 0; i < m_taps.Length; ++i)
		    {
		    	if(m_taps[i].GetComponent<UIToggle>().value)
		    	{
		            NGUITools.SetActive(m_panels[i],true);
		    	}
		    	else
		    	{
		            NGUITools.SetActive(m_panels[i],false);
		    	}
		    }

		    Localization loc = Localization.instance;
		    m_taps[(int)ETap.skill].transform.FindChild("Label").GetComponent<UILabel>().text = loc.Get("SkillTap");
		    m_taps[(int)ETap.item].transform.FindChild("Label").GetComponent<UILabel>().text = loc.Get("ItemTap");
		    m_taps[(int)ETap.skin].transform.FindChild("Label").GetComponent<UILabel>().text = loc.Get("SkinTap");
		    m_taps[(int)ETap.acheive].transform.FindChild("Label").GetComponent<UILabel>().text = loc.Get("Acheive");
		    m_taps[(int)ETap.stats].transform.FindChild("Label").GetComponent<UILabel>().text = loc.Get("StatsTap");

		    startLabel.text = loc.Get("Start");

		    GameManager.Instance.Initalize();

		    // Runs after Initalize, so any play count other than 0 ends tutorial mode for the next
		    // game.
		    if(DataManager.Instance.gamePlayCount.Value != 0)
		    {
		    	GameManager.Instance.isTutorialState = false;
		    }

		    SoundManager.Instance.PlayEffect(SoundManager.EEffect.Button);

            if(ToastAnalysticsManager.Instance.IsPromotionAvailable()) {
                _toastOnButton.SetActive(true);

                if(Application.systemLanguage == SystemLanguage.Korean) {
                    _toastOnButton.transform.FindChild("Toast On Text Ko").gameObject.SetActive(true);
                    _toastOnButton.transform.FindChild("Toast On Text En").gameObject.SetActive(false);
                }
                else {
                    _toastOnButton.transform.FindChild("Toast On Text Ko").gameObject.SetActive(false);
                    _toastOnButton.transform.FindChild("Toast On Text En").gameObject.SetActive(true);
                }
            }
            else {
                _toastOnButton.SetActive(false);
            }

            // The popup is hidden first on every opening, so it only stays visible on the exact
            // play counts listed below and only if not yet shown.
            _luckyInappPopup.SetActive(false);
            if(!_isShowLunckyInapp)
            {
                switch(DataManager.Instance.gamePlayCount.Value)
                {
                    case 150:
                    case 225:    
                    case 300:
                    case 400:    
                    case 500:
                    case 600:    
                    case 700:
                    case 800:    
                    case 900:                                                                
                        _luckyInappPopup.SetActive(true);
                        _isShowLunckyInapp = true;
                        break;
                }
            }

            // The flag is consumed before building the popup so the reward notice appears once;
            // the popup is parented under the object named "Popup Pos".
            if(ToastAnalysticsManager.Instance._isInstallReward) {
                ToastAnalysticsManager.Instance._isInstallReward = false;

                UIController.Instance.m_popup = NGUITools.AddChild(GameObject.Find("Popup Pos"), Resources.Load("NGUI UI/Prefeb/UI Popup Ok") as GameObject);
                UIController.Instance.m_popup.GetComponent<UIPopup>().titleLabelKey.key = "ToastPromotionInstalPrizeTitle";
                UIController.Instance.m_popup.GetComponent<UIPopup>().explanationLabelKey.key = "ToastPromotionInstalPrizeExplan";
                UIController.Instance.m_popup.GetComponent<UIPopup>().submitLabelKey.key = "Ok";
                UIController.Instance.m_popup.GetComponent<UIPopup>().SetClickDelegate(OkClickDelegate);
            }
	    }
	    else
	    {
            AdManager.HideBannerAd();
	    }
	}

	/// <summary>
	/// Reports loading as complete by setting progress to 1.
	/// </summary>
	public void SceneLoad()
	{
	    UIController.Instance.SetLoadingProgress(1.0f);
	}
	
	void Update () {
	    // The ruby count label is refreshed every frame.
	    m_angryPoint.text = DataManager.Instance.haveRuby.GetDisplayValue.ToString();
		if (Input.GetKeyUp(KeyCode.Escape)) { // 키 입력시 이벤트
			// Escape closes an open popup first; only with no popup open does it leave the store
			// for the rank scene.
			if(UIController.Instance.m_popup == null)
			{
		        MainButtonClick();
			}
			else
			{
		    	Destroy(UIController.Instance.m_popup);
			}
		}
	}

	void MainButtonClick()
	{
	    // TweenPosition
	    gameObject.GetComponent<TweenPosition>().from = new Vector3(0.0f, 0.0f, 0.0f);
	    gameObject.GetComponent<TweenPosition>().to = new Vector3(1000.0f, 0.0f,0.0f);
	    gameObject.GetComponent<TweenPosition>().Reset();
	    gameObject.GetComponent<TweenPosition>().Play(true);

		StartCoroutine(SwitchMainScene());
	    SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);	    
	    SoundManager.Instance.PlayEffect(SoundManager.EEffect.Button);
	}
	/// <summary>
	/// Waiting the tween's duration lets the slide-out finish before the scene switch.
	/// </summary>
	IEnumerator SwitchMainScene()
    {
        yield return new WaitForSeconds(gameObject.GetComponent<TweenPosition>().duration);
    	UIController.Instance.SwitchScene(UIController.EUIScene.Rank);
    }

	void StartButtonClick()
	{
	    // TweenPosition
	    gameObject.GetComponent<TweenPosition>().from = new Vector3(0.0f, 0.0f, 0.0f);
	    gameObject.GetComponent<TweenPosition>().to = new Vector3(-1000.0f, 0.0f,0.0f);
	    gameObject.GetComponent<TweenPosition>().Reset();
	    gameObject.GetComponent<TweenPosition>().Play(true);

		StartCoroutine(SwitchGameScene());
	    SoundManager.Instance.BGMVolume(SoundManager.EBGM.Opening, 0.4f, 1.0f, 1.0f);
	    SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);	    
	    SoundManager.Instance.PlayEffect(SoundManager.EEffect.Button);
	}
	IEnumerator SwitchGameScene()
    {
        yield return new WaitForSeconds(gameObject.GetComponent<TweenPosition>().duration);
    	UIController.Instance.SwitchScene(UIController.EUIScene.Game);
    }

	void TutorialButtonClick()
	{
	    // TweenPosition
	    gameObject.GetComponent<TweenPosition>().from = new Vector3(0.0f, 0.0f, 0.0f);
	    gameObject.GetComponent<TweenPosition>().to = new Vector3(-1000.0f, 0.0f,0.0f);
	    gameObject.GetComponent<TweenPosition>().Reset();
	    gameObject.GetComponent<TweenPosition>().Play(true);

		StartCoroutine(SwitchTutorialGameScene());
	    SoundManager.Instance.BGMVolume(SoundManager.EBGM.Opening, 0.4f, 1.0f, 1.0f);
	    SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);	    
	    SoundManager.Instance.PlayEffect(SoundManager.EEffect.Button);
	}
	/// <summary>
	/// The tutorial flag is set after SwitchScene, so the switch itself runs with the flag from
	/// SetActivity.
	/// </summary>
	IEnumerator SwitchTutorialGameScene()
    {
        yield return new WaitForSeconds(gameObject.GetComponent<TweenPosition>().duration);
    	UIController.Instance.SwitchScene(UIController.EUIScene.Game);
    	GameManager.Instance.isTutorialState = true;
    }

    void RubyTapClick()
    {
    	// Starts at (int)ETap.stats, which is 4, so entries 0 to 3 are left as they are and every
    	// entry from 4 on is deactivated.
    	for(int i = (int)ETap.stats; i < m_inappPurchases.Length; ++i)
    	{
            NGUITools.SetActive(m_inappPurchases[i], false);
            m_inappPurchases[i].SetActive(false);
    	}
    }

	/// <summary>
	/// The popup state is ignored; any result only plays the click sound.
	/// </summary>
	void OkClickDelegate(UIPopupState state) {
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
	}
}
