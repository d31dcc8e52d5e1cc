/*
 * Ties this component's lifetime to the static FiveRocks placement events. Start attaches six
 * handlers, sets the user id to the device identifier and then requests content for the "After
 * Splash" placement. OnDestroy detaches the same six handlers.
 */
using FiveRocksUnity;

public class FiveRocksManager : UnityEngine.MonoBehaviour 
{
    private void Start()
    {
        FiveRocks.OnPlacementContentNone 		+= OnPlacementContentNone;
		FiveRocks.OnPlacementContentReady 		+= OnPlacementContentReady;
		FiveRocks.OnPlacementContentShow 		+= OnPlacementContentShow;
		FiveRocks.OnPlacementContentClose 		+= OnPlacementContentClose;
		FiveRocks.OnPlacementContentClick 		+= OnPlacementContentClick;
		FiveRocks.OnPlacementContentDismiss 	+= OnPlacementContentDismiss;
		
		// Set a device user id here instead of setting it on the server
		FiveRocks.SetUserId(UnityEngine.SystemInfo.deviceUniqueIdentifier);

        // Runs after the handlers are attached, so placement events raised for this request reach
        // them.
        FiveRocks.RequestPlacementContent("After Splash");
    }
    
    private void OnDestroy()
	{
		UnityEngine.Debug.Log("GameControl.OnDestroy()");

        // The events are reached through the FiveRocks type, so without these removals they would
        // keep references to this destroyed component and still call its handlers.
        FiveRocks.OnPlacementContentNone 		-= OnPlacementContentNone;
        FiveRocks.OnPlacementContentReady 		-= OnPlacementContentReady;
        FiveRocks.OnPlacementContentShow 		-= OnPlacementContentShow;
        FiveRocks.OnPlacementContentClose 		-= OnPlacementContentClose;
        FiveRocks.OnPlacementContentClick 		-= OnPlacementContentClick;
        FiveRocks.OnPlacementContentDismiss 	-= OnPlacementContentDismiss;
	}
    
    private void OnPlacementContentNone(string placement)
	{
		
	}
	
	private void OnPlacementContentReady(string placement)
	{
	}
	
	private void OnPlacementContentShow(string placement)
	{
		
	}
	
	private void OnPlacementContentClose(string placement)
	{
	}

    private void OnPlacementContentClick(string placement, FiveRocksActionRequest actionRequest)
	{
		// Click and dismiss pass an action request that may be null, so it is checked before any
		// use.
		if (actionRequest != null)
		{
		}
	}
	
	private void OnPlacementContentDismiss(string placement, FiveRocksActionRequest actionRequest)
	{
		if (actionRequest != null)
		{
		}
	}
	
	public void OnPurchaseRequest (string campaignId, string productId)
	{
	}
	
	public void OnRewardRequest (string id, string name, int quantity, string token)
	{
	}
}
