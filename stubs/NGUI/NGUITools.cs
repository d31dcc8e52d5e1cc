// Stand-in for NGUI: the two helpers the game calls (null-safe activation, instantiating a prefab under a parent).
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	// Instantiates prefab under parent (the root when parent is null), keeping the prefab's local position,
	// rotation and scale, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			Vector3 position = prefab.transform.localPosition;
			Quaternion rotation = prefab.transform.localRotation;
			Vector3 scale = prefab.transform.localScale;
			t.parent = parent.transform;
			t.localPosition = position;
			t.localRotation = rotation;
			t.localScale = scale;
			go.layer = parent.layer;
		}
		return go;
	}
}
