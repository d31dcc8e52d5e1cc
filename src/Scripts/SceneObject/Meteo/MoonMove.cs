/*
 * Slides the object linearly to x -330 over 40 seconds, repeating forever.
 */
using UnityEngine;

public class MoonMove : MonoBehaviour 
{
	void Start () 
	{
		iTween.MoveTo(gameObject, iTween.Hash("x", -330, "easeType", "linear", "loopType", "loop","time",40));
	}
}
