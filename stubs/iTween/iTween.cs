// Stand-in for iTween: MoveTo only - a straight move of the object's position in the game's (scaled) time, once or looping.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable mArgs;
	bool mCaptured;
	bool mStopped;
	Vector3 mFrom;
	Vector3 mTo;
	float mTime = 1f;
	bool mLoop;
	float mElapsed;

	// Pairs of key and value: iTween.Hash("x", -330, "time", 40).
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	// Keys: "position" (Vector3) or "x"/"y"/"z", "time" (seconds, default 1), "loopType" ("loop" or "none"),
	// "easeType" (every ease runs linear here). A new move replaces the object's running one.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>())
		{
			old.mStopped = true;
			old.enabled = false;
			Destroy(old);
		}
		iTween tween = target.AddComponent<iTween>();
		tween.mArgs = args;
		tween.mTime = Number(args, "time", 1f);
		tween.mLoop = args.ContainsKey("loopType") && "loop".Equals(args["loopType"]);
	}

	static float Number(Hashtable args, string key, float otherwise)
	{
		return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : otherwise;
	}

	// The start and end are taken when the move begins, as iTween does.
	void Capture()
	{
		mCaptured = true;
		mFrom = transform.position;
		mTo = mArgs.ContainsKey("position") ? (Vector3)mArgs["position"] : mFrom;
		mTo.x = Number(mArgs, "x", mTo.x);
		mTo.y = Number(mArgs, "y", mTo.y);
		mTo.z = Number(mArgs, "z", mTo.z);
	}

	void Update()
	{
		if (mStopped || mArgs == null) return;
		mElapsed += Time.deltaTime;
		if (!mCaptured) Capture();

		float t = mTime > 0f ? mElapsed / mTime : 1f;
		if (t < 1f)
		{
			transform.position = Vector3.Lerp(mFrom, mTo, t);
		}
		else if (mLoop && mTime > 0f)
		{
			// Start again from the start position.
			mElapsed -= mTime;
			transform.position = Vector3.Lerp(mFrom, mTo, t - Mathf.Floor(t));
		}
		else
		{
			transform.position = mTo;
			mStopped = true;
			Destroy(this);
		}
	}
}
