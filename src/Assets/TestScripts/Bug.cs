/*
 * Starts the legacy "idle" animation on start and sets looping wrap mode.
 */
using UnityEngine;

public class Bug : MonoBehaviour {

	void Start ()
	{
		animation.Play("idle");
		animation.wrapMode = WrapMode.Loop;
	}
	
	void Update ()
	{
	
	}
}
