/*
 * Shows a frame rate averaged over blocks of 15 frames, which Update refreshes and OnGUI draws
 * near the bottom left.
 */
using UnityEngine;

public class FpsPrint : MonoBehaviour {

	private float	m_time = 0.0f;
	private float	m_frame = 0.0f;
	private	float	m_frameCount = 0.0f;

	// Use this for initialization
	void Start ()
	{
		m_time = 0.0f;
		m_frame = 0.0f;
		m_frameCount = 0.0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		m_time += Time.deltaTime;
		m_frameCount += 1.0f;
		
		if(m_frameCount >= 15.0f)
		{
			// The summed time becomes the mean frame time: 15 frames totalling 0.25 s give about
			// 0.0167 s, so m_frame becomes 60.
			m_time /= 15.0f;
			m_frame = 1.0f/m_time;
			m_time = 0.0f;
			m_frameCount = 0.0f;
		}

	}

	void	OnGUI()
	{
		GUI.Label (new Rect (Screen.width * 0.0f, Screen.height * 0.90f, Screen.width * 0.2f, Screen.height * 0.1f), "FPS: " + m_frame);
	}
}
