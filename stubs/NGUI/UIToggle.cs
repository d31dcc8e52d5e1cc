// Stand-in for NGUI: check boxes and radio groups (UIToggle) and the tab switch that shows their objects (UIToggledObjects).
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	// Every toggle that has woken up or been set, so that a radio group can uncheck its other members.
	static readonly List<UIToggle> sAll = new List<UIToggle>();

	// Toggles with the same non-zero group number form a radio group.
	public int group = 0;

	[SerializeField] bool mIsActive = false;

	public bool value
	{
		get { return mIsActive; }
		set { if (group == 0 || value) Set(value); }
	}

	// NGUI's older name for value.
	public bool isChecked
	{
		get { return value; }
		set { this.value = value; }
	}

	void Awake() { Register(); }

	void OnDestroy() { sAll.Remove(this); }

	// A click flips the box; in a radio group that checks it (unchecking is refused, see value).
	void OnClick()
	{
		if (enabled) value = !value;
	}

	void Register()
	{
		if (!sAll.Contains(this)) sAll.Add(this);
	}

	void Set(bool state)
	{
		Register();
		if (mIsActive == state) return;

		if (state && group != 0)
		{
			sAll.RemoveAll(t => t == null);
			foreach (UIToggle other in sAll.ToArray())
			{
				if (other != this && other.group == group && other.mIsActive) other.Set(false);
			}
		}

		mIsActive = state;
		foreach (UIToggledObjects objects in GetComponents<UIToggledObjects>()) objects.Apply(state);
	}
}

// On a toggle: its value shows or hides the objects of 'activate'.
public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();

	// As NGUI, the toggle's starting value is applied once when it starts.
	void Start()
	{
		UIToggle toggle = GetComponent<UIToggle>();
		if (toggle != null) Apply(toggle.value);
	}

	public void Apply(bool state)
	{
		if (activate != null) foreach (GameObject go in activate) NGUITools.SetActive(go, state);
	}
}
