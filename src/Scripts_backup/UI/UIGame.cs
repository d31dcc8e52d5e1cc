/*
 * Runs the in-game HUD. Update polls GameManager every frame to show lives, the angry gauge,
 * scores, the current quest text and counters, and it starts or resets the angry-mode overlay when
 * its flag changes. SetActivity(true) slides the HUD in, resets overlays and tutorial hints, and
 * starts the game once the gauge tween's duration has passed. Pause, resume, fast-forward,
 * restart, menu and sound handlers change GameManager, SoundManager and Time state. Exits play the
 * tweens backwards and switch UIController scenes after a tween duration, and tutorial steps
 * reposition a shared label and show one hint each.
 */
using UnityEngine;
using System.Collections;

 
public class UIGame : MonoBehaviour {
	/// <summary>
	/// Filled on first Instance access by searching the scene; stays null if no UIGame exists.
	/// </summary>
	static UIGame _instance;
	public GameObject m_gageTween;

	public GameObject m_gameStateButtonTween;
	public GameObject m_pauseStateButtonTween;
	
	public GameObject m_powerLabelTween;

	public GameObject m_pauseSprite;

	public GameObject[] m_lifeBarSprites;
	public UISlider m_angryBar;

	
	public UILabel m_totalScore;
	public UILabel m_angryPoint;
	public UILabel m_distanceScore;
	public UILabel m_timingCount;
	public UILabel m_angleCount;
	
	public UIToggle m_fastFoward;
	public UIToggle m_sound;
	
	public GameObject m_angryFrontground;
    public GameObject m_angryRound;
    /// <summary>
    /// Remembers whether the angry overlay is shown, so Update plays or resets its tweens only on
    /// the frame GameManager's angry flag changes rather than every frame.
    /// </summary>
    private bool m_isAngryFrontgroundPlay = false;
	
	/// <summary>
	/// Set in Start, which Unity runs before the first Update that reads them.
	/// </summary>
	GameManager m_gameManager;
	Localization m_localization;
	DataManager m_dataManager;
	

	public GameObject m_nearQuest;
	public GameObject m_near;

	public GameObject m_tutorialLabel;
	
	public static UIGame Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(UIGame)) as UIGame;
				if (_instance == null) {
				}
			}
			return _instance;
		}
	}
	
	
	
	void Start () {
		m_gameManager = GameManager.Instance;
		m_localization = Localization.instance;
		m_dataManager = DataManager.Instance;
	}
	
	public void SetActivity(bool _state)
	{
		if(_state)
		{
			// Plays the HUD tweens forward to slide elements in; MainMenuClick and
			// SwitchGameOverScene play the same tweens backwards.
			m_gageTween.GetComponent<TweenPosition>().Play(true);
			m_gameStateButtonTween.GetComponent<TweenPosition>().Play(true);
			m_nearQuest.GetComponent<TweenPosition>().Play(true);
			m_powerLabelTween.GetComponent<TweenPosition>().Play(true);
			
			NGUITools.SetActive( m_pauseSprite, false);
			NGUITools.SetActive(m_pauseStateButtonTween, false);
			
			// Overlays are reset before hiding so a later angry mode replays their tweens from the
			// start.
			m_angryFrontground.GetComponent<TweenAlpha>().Reset();
			NGUITools.SetActive(m_angryFrontground, false);
            m_angryRound.GetComponent<TweenScale>().Reset();
			NGUITools.SetActive(m_angryRound, false);
			
			if(GameManager.Instance.m_gameState == GameManager.EGameState.Tutorial)
			{
				NGUITools.SetActive(m_tutorialLabel, true);

			}
			else
			{
				NGUITools.SetActive(m_tutorialLabel, false);
			}


			NGUITools.SetActive (m_focusEffect, false);

			questCompleteLabel.text = string.Empty;

			NGUITools.SetActive (questCompletePanel, false);

			NGUITools.SetActive(tutorialTouchStay, false);
			NGUITools.SetActive(tutorialTouchMove, false);
			NGUITools.SetActive(tutorialNotTouch, false);
			NGUITools.SetActive(tutorialAPTouch, false);

			// The sound toggle is the inverse of bSoundOn: true means muted, matching SoundClick,
			// which mutes when the toggle is on.
			if(SoundManager.Instance.bSoundOn)
			{
				m_sound.value = false;
			}
			else
			{
				m_sound.value = true;
			}


			StartCoroutine(StartGame());
		}
	}

	IEnumerator StartGame()
	{
		// Waits out the gauge slide-in so the game starts only after the HUD has arrived.
		yield return new WaitForSeconds(m_gageTween.GetComponent<TweenPosition>().duration);
		GameManager.Instance.StartGame();
	}

	public void SceneLoad()
	{
		UIController.Instance.SetLoadingProgress(1.0f);
	}
	
	void Update ()
	{	
		// Shows the first lifeCount.Value of gameLife sprites: with gameLife 3 and lifeCount 1,
		// sprite 0 is shown and sprites 1 and 2 are hidden. m_lifeBarSprites needs at least
		// gameLife entries.
		for(int i=0; i<m_gameManager.gameLife; i++)
		{
			if(i<m_gameManager.lifeCount.Value)
			{
				NGUITools.SetActive(m_lifeBarSprites[i], true);
			}
			else
			{
				NGUITools.SetActive(m_lifeBarSprites[i], false);
			}
		}

		m_angryBar.value = m_gameManager.m_curAngryGuage/GameManager.Instance.m_maxAngryGuage;
		
		// The {0:#,0} format groups digits with no decimals, so 12345 shows as 12,345 under a
		// comma-grouping culture.
		m_totalScore.text = string.Format("{0:#,0}",m_gameManager.sumDistance.GetDisplayValue);

		m_angryPoint.text = string.Format("{0:#,0}",m_gameManager.getRuby.GetDisplayValue);

		// Distance is blank while the collision state is eOprimize or while no distance has been
		// covered.
		if(PunchManager.Instance.m_collisionState != PunchManager.ECollisionState.eOprimize && m_gameManager.distance.GetDisplayValue > 0)
		{
			m_distanceScore.text = string.Format("{0:#,0}",m_gameManager.distance.GetDisplayValue) + "m";
		}
		else
		{
			m_distanceScore.text = string.Empty;
		}
		
		// Entering eOprimize switches off both the fast-forward toggle and GameManager's flag
		// every frame it lasts.
		if(PunchManager.Instance.m_collisionState == PunchManager.ECollisionState.eOprimize)
		{			
			m_fastFoward.value = false;
			GameManager.Instance.m_isFastForward = false;
		}
		
		if (m_gameManager.m_isAngryBABA == true && m_isAngryFrontgroundPlay == false ) 
		{
			// Both the scale and alpha tweens on the round play here and are both reset below, so
			// the overlay returns in the same starting state each time.
			m_angryFrontground.SetActive(true);
			m_angryFrontground.GetComponent<TweenAlpha>().Play(true);
            m_angryRound.SetActive(true);
            m_angryRound.GetComponent<TweenScale>().Play(true);
            m_angryRound.GetComponent<TweenAlpha>().Play(true);
			m_isAngryFrontgroundPlay = true;
		} 
		else if(m_gameManager.m_isAngryBABA == false &&  m_isAngryFrontgroundPlay == true )
		{
			m_angryFrontground.GetComponent<TweenAlpha>().Reset();
			m_angryFrontground.SetActive(false);

            m_angryRound.GetComponent<TweenScale>().Reset();
            m_angryRound.GetComponent<TweenAlpha>().Reset();
            m_angryRound.SetActive(false);

            m_isAngryFrontgroundPlay = false;
		}

		// Builds the quest line from the current quest: the localized attribute name, then for
		// distance and ruby quests the amount, then the prize in rubies. A completed quest
		// replaces all of this with the success text. Attributes not matched below keep only the
		// name and a trailing space.
		if(!GameManager.Instance.isTutorialState)
		{
			string text;
			string prize;
			string ruby;
			
			Localization localization = Localization.instance;
	
			QuestManager.Quest curQuest = QuestManager.Instance.questList[QuestManager.Instance.curQuestGoingNumber];

			text = localization.Get(curQuest.attribute) + " ";
			prize =  Localization.instance.Get("Prize");
			ruby = Localization.instance.Get("Ruby");
		
			if(GameManager.Instance.m_isQuestComplete)
			{
				// For example, a 1500 ruby reward gives the success word, a new line, then (Prize:
				// 1,500Ruby) using the localized words.
				text = Localization.instance.Get("MissionSuccess") + "\n(" + prize + ": " + string.Format("{0:#,0}",QuestManager.Instance.CurQuestCompensation) + ruby + ")";
			}
			else
			{

				if(QuestManager.Instance.questList[QuestManager.Instance.curQuestGoingNumber].attribute == "DistanceQuestNew1")				
				{
					// Distance quests append the amount with an m unit, the ruby-count quest
					// appends it bare, and the item and mode quests show only the prize.
					text += string.Format("{0:#,0}",QuestManager.Instance.questList[QuestManager.Instance.curQuestGoingNumber].amount) + "m\n(" + prize + ": " + string.Format("{0:#,0}",QuestManager.Instance.CurQuestCompensation) + ruby + ")";
				}
				else if(QuestManager.Instance.questList[QuestManager.Instance.curQuestGoingNumber].attribute == "SumDistanceQuestNew1")
				{
					
					text +=  string.Format("{0:#,0}",QuestManager.Instance.questList[QuestManager.Instance.curQuestGoingNumber].amount) + "m\n(" + prize + ": " + string.Format("{0:#,0}",QuestManager.Instance.CurQuestCompensation) + ruby + ")";
				}
				else if(QuestManager.Instance.questList[QuestManager.Instance.curQuestGoingNumber].attribute == "GetRubyQuestNew1")
				{

					text +=  string.Format("{0:#,0}",QuestManager.Instance.questList[QuestManager.Instance.curQuestGoingNumber].amount) + "\n(" + prize + ": " + string.Format("{0:#,0}",QuestManager.Instance.CurQuestCompensation) + ruby + ")";
					
				}	
				else if(QuestManager.Instance.questList[QuestManager.Instance.curQuestGoingNumber].attribute == "UsingMammothQuest1")
				{
					text += "\n(" + prize + ": " + string.Format("{0:#,0}",QuestManager.Instance.CurQuestCompensation) + ruby + ")";
				}
				else if(QuestManager.Instance.questList[QuestManager.Instance.curQuestGoingNumber].attribute == "UsingTimeMachineQuest1")
				{
					text += "\n(" + prize + ": " + string.Format("{0:#,0}",QuestManager.Instance.CurQuestCompensation) + ruby + ")";
				}
				else if(QuestManager.Instance.questList[QuestManager.Instance.curQuestGoingNumber].attribute == "UsingAngryModeQuest1")
				{
					text += "\n(" + prize + ": " + string.Format("{0:#,0}",QuestManager.Instance.CurQuestCompensation) + ruby + ")";
				}

			}

			m_nearQuest.GetComponent<UILabel>().text = text;
		}
		else
		{
			// Tutorial mode shows no quest text.
			m_nearQuest.GetComponent<UILabel>().text = string.Empty;
		}


		m_timingCount.text = m_gameManager.timingCount.ToString();
		m_angleCount.text = m_gameManager.angleCount.ToString();
	}
	
	
    void UnActiveAngryRound()
    {
        
    }

	#region Action
	void PauseClick()
	{
		// Pausing is refused while the collision state is eSlow. Otherwise the play buttons give
		// way to the pause buttons, and both game and sound pause.
		if(PunchManager.Instance.m_collisionState != PunchManager.ECollisionState.eSlow)
		{
			NGUITools.SetActive(m_gameStateButtonTween, false);
			NGUITools.SetActive(m_pauseStateButtonTween, true);
			NGUITools.SetActive( m_pauseSprite, true);
			GameManager.Instance.Pause();
			SoundManager.Instance.Pause();
		}
	}

	void ResumeClick()
	{
		NGUITools.SetActive(m_gameStateButtonTween, true);
		NGUITools.SetActive(m_pauseStateButtonTween, false);
		GameManager.Instance.Resume();
		NGUITools.SetActive(m_pauseSprite, false);
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		SoundManager.Instance.Resume();
	}

	void FastFowardClick()
	{
	
		// Only during eFly does the toggle change speed. fixedDeltaTime is scaled with timeScale
		// so physics keeps the same steps per game second; for example, fastForward 2 gives
		// timeScale 2 and fixedDeltaTime 0.04. Outside eFly the toggle is forced back to
		// GameManager's current flag, which undoes the click.
		if(PunchManager.Instance.m_collisionState == PunchManager.ECollisionState.eFly)
		{
			if(m_fastFoward.value)
			{
				GameManager.Instance.m_isFastForward = true;
				Time.timeScale = GameManager.Instance.fastForward;
				Time.fixedDeltaTime = 0.02f * Time.timeScale;
			}
			else
			{
				GameManager.Instance.m_isFastForward = false;
				Time.timeScale = 1.0f;
				Time.fixedDeltaTime = 0.02f * Time.timeScale;
			}
		}
		else
		{
			if(GameManager.Instance.m_isFastForward)
			{
				m_fastFoward.value = true;
			}
			else if(!GameManager.Instance.m_isFastForward)
			{
				m_fastFoward.value = false;
			}
		}	
		
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
	}

	void ReStartClick()
	{
		// ResumeClick first unpauses game and sound; the coroutine then waits before restarting.
		ResumeClick();
		StartCoroutine(ReStartSwitchScene());
	}

	IEnumerator ReStartSwitchScene()
	{
		// Waits for the game-button tween's duration, while the other transitions wait on the
		// gauge tween.
		yield return new WaitForSeconds(m_gameStateButtonTween.GetComponent<TweenPosition>().duration);
		NGUITools.SetActive(m_pauseSprite, false);
		
		// A player with no recorded plays restarts into the tutorial instead of a normal game.
		if(DataManager.Instance.gamePlayCount.Value == 0)
		{
			GameManager.Instance.Tutorial();
		}
		else
		{
			GameManager.Instance.StartGame();
		}
	}
	
	void MainMenuClick()
	{
		ResumeClick();
		
		m_gageTween.GetComponent<TweenPosition>().Play(false);
		m_gameStateButtonTween.GetComponent<TweenPosition>().Play(false);
		m_powerLabelTween.GetComponent<TweenPosition>().Play(false);
		m_nearQuest.GetComponent<TweenPosition>().Play(false);
		
		StartCoroutine(MainMenuSwitchScene());
		
		SoundManager.Instance.BGMVolume(SoundManager.EBGM.Opening, 1.0f, 1.0f, 1.0f);
	}

	IEnumerator MainMenuSwitchScene()
	{
		// Waits out the backwards gauge tween before switching to the Rank scene.
		yield return new WaitForSeconds(m_gageTween.GetComponent<TweenPosition>().duration);
		UIController.Instance.SwitchScene(UIController.EUIScene.Rank);
		NGUITools.SetActive(m_pauseSprite, false);
	}
	
	void SoundClick()
	{
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		// The toggle is true when muted, matching how SetActivity initialises it.
		if(m_sound.value)
		{		
			SoundManager.Instance.Mute();
		}
		else
		{
			SoundManager.Instance.UnMute();
		}
	}
	
	/// <summary>
	/// The same slide-out as MainMenuClick, without resuming or changing audio, then it switches to
	/// GameOver.
	/// </summary>
	public void SwitchGameOverScene()
	{
		m_gageTween.GetComponent<TweenPosition>().Play(false);
		m_gameStateButtonTween.GetComponent<TweenPosition>().Play(false);
		m_powerLabelTween.GetComponent<TweenPosition>().Play(false);
		m_nearQuest.GetComponent<TweenPosition>().Play(false);
		
		StartCoroutine(MainMenuSwitchSceneCrt());
		
	}
	
	IEnumerator MainMenuSwitchSceneCrt()
	{
		yield return new WaitForSeconds(m_gageTween.GetComponent<TweenPosition>().duration);
		UIController.Instance.SwitchScene(UIController.EUIScene.GameOver);
	}
	#endregion

	#region tutorial

	public GameObject tutorialTouchStay;
	public GameObject tutorialTouchMove;
	public GameObject tutorialNotTouch;
	public GameObject tutorialAPTouch;

	/// <summary>
	/// Each step first hides all four hint objects and rewinds their tweens, so only the new
	/// state's hint shows and its animation starts from the beginning. The touch steps put the
	/// label at (220,40), and later steps centre it at (0,120). States not listed keep the old
	/// label text with all hints hidden.
	/// </summary>
	public void TutorialUI(TutorialManager.ETutorialState state)
	{
		m_tutorialLabel.SetActive(true);

		NGUITools.SetActive(tutorialTouchStay, false);
		NGUITools.SetActive(tutorialTouchMove, false);
		NGUITools.SetActive(tutorialNotTouch, false);
		NGUITools.SetActive(tutorialAPTouch, false);

		tutorialTouchStay.GetComponent<TweenScale>().Reset();
		tutorialTouchStay.GetComponent<TweenAlpha>().Reset();
		tutorialTouchMove.GetComponent<TweenPosition>().Reset();
		tutorialAPTouch.GetComponent<TweenPosition>().Reset();


		switch(state)
		{
		case TutorialManager.ETutorialState.TouchStay1:
			m_tutorialLabel.GetComponent<UILabel>().text = m_localization.Get("TouchStay");
			m_tutorialLabel.transform.localPosition = new Vector3(220,40,0);

			NGUITools.SetActive(tutorialTouchStay, true);
			tutorialTouchStay.GetComponent<TweenScale>().Play(true);
			tutorialTouchStay.GetComponent<TweenAlpha>().Play(true);
			break;
		case TutorialManager.ETutorialState.MoveTouch1:
			m_tutorialLabel.GetComponent<UILabel>().text = m_localization.Get("MoveTouch");
			m_tutorialLabel.transform.localPosition = new Vector3(220,40,0);

			NGUITools.SetActive(tutorialTouchMove, true);


			tutorialTouchMove.GetComponent<TweenPosition>().Play(true);

			break;
		case TutorialManager.ETutorialState.NotTouch1:
			m_tutorialLabel.GetComponent<UILabel>().text = m_localization.Get("NotTouch");
			m_tutorialLabel.transform.localPosition = new Vector3(220,40,0);
			NGUITools.SetActive(tutorialNotTouch, true);
			break;
		case TutorialManager.ETutorialState.Fly1:
			m_tutorialLabel.GetComponent<UILabel>().text = m_localization.Get("Fly");
			m_tutorialLabel.transform.localPosition = new Vector3(0,120,0);
	

			break;
		case TutorialManager.ETutorialState.ApTouch1:
			m_tutorialLabel.GetComponent<UILabel>().text = m_localization.Get("ApTouch");
			m_tutorialLabel.transform.localPosition = new Vector3(0,120,0);
			NGUITools.SetActive(tutorialAPTouch, true);
			
			
			tutorialAPTouch.GetComponent<TweenPosition>().Play(true);

			break;
		case TutorialManager.ETutorialState.Fail1:
			m_tutorialLabel.GetComponent<UILabel>().text = m_localization.Get("Fail");
			m_tutorialLabel.transform.localPosition = new Vector3(0,120,0);
			break;
		case TutorialManager.ETutorialState.Success1:
			m_tutorialLabel.GetComponent<UILabel>().text = m_localization.Get("Success1");
			m_tutorialLabel.transform.localPosition = new Vector3(0,120,0);
			break;

		case TutorialManager.ETutorialState.Complete:
			m_tutorialLabel.GetComponent<UILabel>().text = m_localization.Get("Complete");
			m_tutorialLabel.transform.localPosition = new Vector3(0,120,0);
			StartCoroutine(TutorialComplete());
			break;
		}
	}

	IEnumerator TutorialComplete()
	{
		// Two seconds after Complete, it hides the label, counts the tutorial as a play and opens
		// an Ok/TryAgain popup under Popup Pos whose answer goes to ClickDelegate.
		yield return new WaitForSeconds(2.0f);

		m_tutorialLabel.SetActive(false);
		
	   // The count is raised only from zero, so repeating the tutorial adds no plays, and
	   // afterwards ReStartSwitchScene no longer sends this player to the tutorial.
	   if(DataManager.Instance.gamePlayCount.Value == 0)
		{		
			DataManager.Instance.gamePlayCount.Value++;
	   }

		GameObject popup = NGUITools.AddChild(GameObject.Find("Popup Pos"), Resources.Load("NGUI UI/Prefeb/UI Popup Ok Cancel") as GameObject);
		popup.GetComponent<UIPopup>().titleLabelKey.key = "TutorialCompleteTitle";
		popup.GetComponent<UIPopup>().explanationLabel.text = Localization.instance.Get("TutorialCompleteExplan");
		popup.GetComponent<UIPopup>().submitLabelKey.key = "Ok";
		popup.GetComponent<UIPopup>().cancelLabelKey.key = "TryAgain";
		popup.GetComponent<UIPopup>().SetClickDelegate(ClickDelegate);
	}
	

	/// <summary>
	/// Submit leaves tutorial mode and starts a real game. Any other answer re-enters tutorial mode
	/// at TouchStay1 and has TutorialManager apply that state.
	/// </summary>
	void ClickDelegate(UIPopupState state)
	{
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		if(state == UIPopupState.SUBMIT)
		{
			GameManager.Instance.isTutorialState = false;
			GameManager.Instance.StartGame();
			TutorialManager.Instance.m_tutorialState = TutorialManager.ETutorialState.GameStart;
		}
		else
		{
			GameManager.Instance.isTutorialState = true;
			TutorialManager.Instance.m_tutorialState = TutorialManager.ETutorialState.TouchStay1;
			TutorialManager.Instance.ChangeState();
		}	
	}
	#endregion



	public GameObject m_focusEffect;
	public GameObject m_angryPointEffect;

	public UILabel questCompleteLabel;
	public GameObject questCompletePanel;


	public void ShowAngryPointEffect()
	{
		// Resetting before Play restarts the effect from its first frame even if an earlier one is
		// still running.
		m_angryPointEffect.GetComponent<TweenScale>().Reset();
		m_angryPointEffect.GetComponent<TweenAlpha>().Reset();

		m_angryPointEffect.GetComponent<TweenScale>().Play(true);
		m_angryPointEffect.GetComponent<TweenAlpha>().Play(true);
	}

	public void SetQuestCompleteLabel(string text)
	{

		NGUITools.SetActive(questCompletePanel, true);
		questCompleteLabel.text = text;

		questCompletePanel.GetComponent<TweenScale>().Play(true);

		// Shows the panel for two seconds of real time before clearing it.
		StartCoroutine(QuestClearRealTime(2.0f));
	}

	/// <summary>
	/// Counts unscaled real time, so the display lasts the same under pause or fast-forward. The
	/// check runs before each yield, so the wait ends one frame after the limit is reached. If this
	/// is called again within two seconds, the earlier run still clears and hides the panel at its
	/// own deadline.
	/// </summary>
	IEnumerator QuestClearRealTime(float time)
	{
		float startTime = Time.realtimeSinceStartup;
		
		bool loop = true;
		while(loop)
		{
			if(Time.realtimeSinceStartup - startTime >= time)
			{
				loop = false;
			}
			yield return null;
		}

		questCompleteLabel.text = string.Empty;
		questCompletePanel.GetComponent<TweenScale>().Reset();
		NGUITools.SetActive(questCompletePanel, false);
	}
}
