//팝업 버튼 결과
public enum UIPopupState
{
	SUBMIT,
	CANCEL
}

public delegate void ClickDelegate(UIPopupState state);
