/*
 * A reusable two-button popup. Whoever creates it sets its label keys or texts and a click
 * delegate. Start wires the submit and cancel buttons to handlers. Each handler starts a
 * 0.1-second fade-out, destroys the popup afterwards and reports SUBMIT or CANCEL to the delegate
 * straight away. OnDestroy detaches the button callbacks.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("NGUI/Interaction/Ex/Popup")]
public class UIPopup : MonoBehaviour 
{
	public UIEventListener	submitButton;		// 실행키
	public UIEventListener	cancelButton;		// 취소키
	public UILocalize 		titleLabelKey;		// 타이틀 텍스트
	public UILocalize 		explanationLabelKey;// 설명 텍스트
	public UILabel 			titleLabel;			// 타이틀 텍스트
	public UILabel 			explanationLabel;	// 설명 텍스트
	public UILocalize 		submitLabelKey;		// 실행버튼 텍스트 (하나일때 비우기)
	public UILocalize 		cancelLabelKey;		// 취소버튼 텍스트
	public UILabel 			submitLabel;		// 실행버튼 텍스트 (하나일때 비우기)
	public UILabel 			cancelLabel;		// 취소버튼 텍스트
	public bool 			enableCancel = true;

	/// <summary>
	/// Set through SetClickDelegate; without it a click only logs a warning.
	/// </summary>
	private ClickDelegate _popupDelegate;
	
	void Start () {
	
		// Register button click events.
		if(submitButton)
		{
			// Assigning rather than adding replaces any handler already on the button, so each
			// button drives only this popup.
			submitButton.onClick = onSubmitClicked;
		}
		
		if(cancelButton)
		{
			cancelButton.onClick = onCancelClicked;
		}
	}
	
	void OnDestroy()
	{
		submitButton.onClick = null;
		
		// The cancel callback is cleared only when enableCancel is true.
		if(enableCancel)
		{
			cancelButton.onClick = null;
		}
		
		submitButton 		= null;
		cancelButton 		= null;
		titleLabelKey 		= null;
		explanationLabelKey 		= null;
		submitLabelKey 		= null;
		cancelLabelKey 		= null;
	}
	
	public void SetClickDelegate( ClickDelegate del )
	{
		_popupDelegate = del;
	}
	
	void onSubmitClicked(GameObject go)
	{
		// close popup.
		animateDestroy();	
		// The delegate runs right away, during the fade, not after the popup is gone.
		callDelegte( UIPopupState.SUBMIT );
	}
	
	void onCancelClicked(GameObject go)
	{
		// close popup.
		animateDestroy();
		callDelegte( UIPopupState.CANCEL );
	}
	
	void animateDestroy()
	{
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		
		// animate opacity to 0f.
		Color from = new Color(1f, 1f, 1f, 0f);
		float time = 0.1f;
		foreach( UIWidget w in widgets )
		{
			// Each widget tweens towards white with zero alpha, so everything under the popup
			// fades out together.
			TweenColor tc =  TweenColor.Begin(w.gameObject, time, from);
			tc.method = UITweener.Method.EaseOut;
			tc.Play(true);
		}
		
		// The coroutine waits the same 0.1 seconds as the tweens, so the object is destroyed as
		// the fade ends.
		StartCoroutine(OnAnimateDestroyFinished(time));
	}
	
	IEnumerator OnAnimateDestroyFinished( float time )
	{
		yield return new WaitForSeconds(time);
		Destroy( gameObject );
	}
	
	void callDelegte( UIPopupState state )
	{
		if( _popupDelegate != null )
		{
			_popupDelegate( state );
		}
		else
		{
			Debug.LogWarning("you need set Delegate");
		}
	}
}
