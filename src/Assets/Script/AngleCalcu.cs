/*
 * Turns a vertical pointer drag into an aim angle around 20 degrees, only while PunchManager
 * reports no collision.
 */
using UnityEngine;

public class AngleCalcu : MonoBehaviour {

	public float m_angle;
	private float m_startPosY;
	private float m_length;
	private float m_endPosY;
	private float m_operationValue;
	private float m_deltaPosY;
	
	void Start () {
		m_operationValue = 3f;
		m_angle = 20f;
	}
	
	void Update () {
		if (PunchManager.Instance.m_collisionState == PunchManager.ECollisionState.eNone) {
			if (Input.GetMouseButtonDown(0)) {
				m_angle = 20f;
				m_startPosY = Input.mousePosition.y;
			}
			
			if (Input.GetMouseButton(0)) {
				m_endPosY = Input.mousePosition.y;
			
				m_deltaPosY = m_endPosY - m_startPosY;
			
				if (m_deltaPosY > 60f) {
					m_deltaPosY = 60f;
				} else if (m_deltaPosY < -60f) {
					m_deltaPosY = -60f;
				}
			
				// The drag is clamped to ±60 pixels, so the angle stays between 11 and 29. For
				// example, a 40-pixel upward drag gives 26. Downward drags count only once they
				// pass 3 pixels.
				if (  m_startPosY < m_endPosY && m_angle < 65f) {
					m_angle = 20f + (m_deltaPosY * 0.15f);
				} else if ( m_startPosY - m_operationValue > m_endPosY && m_angle > 0) {
					m_angle = 20f + (m_deltaPosY * 0.15f);
				} 
				
			}
		}
		
	}

}
