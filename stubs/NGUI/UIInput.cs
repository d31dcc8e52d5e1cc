// Stand-in for NGUI: a text input field; the host types into the selected one, Backspace erases (no on-screen keyboard).
using UnityEngine;

public class UIInput : MonoBehaviour
{
	// The input that has the keyboard focus, if any.
	public static UIInput selection;

	// The label that shows the value.
	public UILabel label;

	[SerializeField] string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (label != null) label.text = mValue;
		}
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value) selection = this;
			else if (selection == this) selection = null;
		}
	}

	// A click on the field gives it the focus.
	void OnClick() { isSelected = true; }

	void OnDestroy() { if (selection == this) selection = null; }

	// Backspace takes off the last character of the selected input.
	void Update()
	{
		if (isSelected && mValue.Length > 0 && Input.GetKeyUp(KeyCode.Backspace))
			value = mValue.Substring(0, mValue.Length - 1);
	}

	// Host: TEXT typed on the keyboard, appended to the value.
	public void Type(string text) { value = mValue + text; }

	// Host: types into the selected input; false when no input has the focus.
	public static bool TypeIntoSelection(string text)
	{
		if (selection == null) return false;
		selection.Type(text);
		return true;
	}
}
