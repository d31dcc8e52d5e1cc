/*
 * Plays AngryPointAni at speed 80 or 2, and destroys the object once nothing is playing.
 */
using UnityEngine;

public class AngryPointEffect : MonoBehaviour {
	
	public void FastEffect() {
		animation["AngryPointAni"].speed = 80f;
		animation.Play();
	}
	
	public void NormalEffect() {
		animation["AngryPointAni"].speed = 2f;
		animation.Play();
	}
	
	void Update() {
		if(!animation.isPlaying) {
			Destroy(gameObject);
		}
	}
}
