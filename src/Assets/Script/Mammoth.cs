/*
 * Lets the mammoth react when an object tagged "Roket" touches it, but only while its child
 * "Box001" is visible. Each hit is counted on the shared MammothManager, and enough hits start
 * that manager's disable coroutine. A hit also plays the "go" animation and sounds and sets the
 * rocket's velocity. It sets a flag that Update turns into a short slow-motion coroutine.
 */
using UnityEngine;
using System.Collections;

public class Mammoth : MonoBehaviour {

  bool m_isSlowSwitch;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
  void Update() {
    // The flag is cleared before the coroutine starts, so each hit triggers it only once.
    if (m_isSlowSwitch) {
      m_isSlowSwitch = false;
      StartCoroutine("SlowStart");
    }
  }

  private void OnTriggerEnter(Collider collider) {
    if (collider.gameObject.tag == "Roket") {
      if (transform.FindChild("Box001").renderer.enabled) {
        MammothManager mm = MammothManager.Instance;
        mm.m_momothCollisionCount++;
        // With skill level 3, the third hit starts the disable coroutine, and that hit still
        // launches the rocket.
        if (mm.m_momothCollisionCount >= DataManager.Instance.mammothSkillLevel.Value)
          StartCoroutine(mm.DisableMommothCoroutine());
        m_isSlowSwitch = true;
        animation.Play("go");
        SoundManager.Instance.PlayEffect(SoundManager.EEffect.Mammoth);
        SoundManager.Instance.PlayEffect(SoundManager.EEffect.AngryPointBox);
        // The mammoth's x power is added to the current x speed, its y power replaces the y speed,
        // and z is set to zero.
        collider.rigidbody.velocity = new Vector3(collider.rigidbody.velocity.x + mm.m_momothPower.x, mm.m_momothPower.y, 0);
      }
    }
  }

  private void OnTriggerStay(Collider collider) {
    if (collider.gameObject.tag == "Roket") {
      if (transform.FindChild("Box001").renderer.enabled) {
        // Applies negative z torque on every physics step the rocket stays inside the trigger.
        collider.rigidbody.AddTorque(0, 0, -500);
      }
    }
  }

  IEnumerator SlowStart() {
    UIGame.Instance.m_focusEffect.SetActive(true);
    PunchManager.Instance.m_collisionState = PunchManager.ECollisionState.eSlow;
    Time.timeScale = 0.1f;
    // Physics steps are scaled with time, so at scale 0.1 the fixed step becomes 0.002.
    Time.fixedDeltaTime = 0.02f * Time.timeScale;
    // This wait runs in scaled time, so at 0.1 scale it lasts about half a real second.
    yield return new WaitForSeconds(0.05f);
    UIGame.Instance.m_focusEffect.SetActive(false);
    PunchManager.Instance.m_collisionState = PunchManager.ECollisionState.eFly;
    if (GameManager.Instance.m_isFastForward)
      Time.timeScale = 2f;
    else
      Time.timeScale = 1f;
    Time.fixedDeltaTime = 0.02f * Time.timeScale;
  }
}
