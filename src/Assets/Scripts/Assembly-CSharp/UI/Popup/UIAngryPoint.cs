/*
 * Holds one click handler per in-app product. Each handler passes the number in its own name to
 * AndroidManager.InAppPurchase, plays the UI click sound and prints a short trace. Nothing here
 * checks whether a purchase succeeded; that is left to AndroidManager.
 */
using UnityEngine;

public class UIAngryPoint : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// This is the only public handler, so it can be wired directly from other code or inspector
	/// events. Its product number is passed exactly as written.
	/// </summary>
	public void InApp777Click()
	{
		AndroidManager.Instance.InAppPurchase( 777 );
		
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		// The printed text mirrors the product number, which helps match logs to button presses.
		print ("inapp777");
	}
	
	/// <summary>
	/// The handlers from here on are private. They can be reached only from inside this class or by
	/// name through Unity's messaging. Each passes its own number, here 1.
	/// </summary>
	void InApp001Click()
	{
		AndroidManager.Instance.InAppPurchase( 1 );
		
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		print ("inapp1");
	}
	
	void InApp002Click()
	{
		AndroidManager.Instance.InAppPurchase( 2 );
		
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		print ("inapp2");
	}
	
	void InApp003Click()
	{
		AndroidManager.Instance.InAppPurchase( 3 );
		
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		print ("inapp3");
	}
	
	void InApp004Click()
	{
		AndroidManager.Instance.InAppPurchase( 4 );
		
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		print ("inapp4");
	}
	
	void InApp005Click()
	{
		AndroidManager.Instance.InAppPurchase( 5 );
		
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		print ("inapp5");
	}
	
	void InApp006Click()
	{
		AndroidManager.Instance.InAppPurchase( 6 );
		
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		print ("inapp6");
	}
	
	void InApp007Click()
	{
		AndroidManager.Instance.InAppPurchase( 7 );
		
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		print ("inapp7");
	}
	
	void InApp008Click()
	{
		AndroidManager.Instance.InAppPurchase( 8 );
		
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		print ("inapp8");
	}
	
	void InApp009Click()
	{
		AndroidManager.Instance.InAppPurchase( 9 );
		
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		print ("inapp9");
	}
	
	void InApp010Click()
	{
		AndroidManager.Instance.InAppPurchase( 10 );
		
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		print ("inapp10");
	}
	
	void InApp011Click()
	{
		AndroidManager.Instance.InAppPurchase( 11 );
		
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		print ("inapp11");
	}
	
	void InApp012Click()
	{
		AndroidManager.Instance.InAppPurchase( 12 );
		
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		print ("inapp12");
	}
	
	void InApp013Click()
	{
		AndroidManager.Instance.InAppPurchase( 13 );
		
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		print ("inapp13");
	}
}
