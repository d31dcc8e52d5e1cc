using UnityEngine;

public class UIClick : MonoBehaviour {
    void OnClick()
    {

#if REPLAY
#else  
	    SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
#endif


    }
}
