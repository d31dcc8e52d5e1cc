/*
 * Makes a collectible item bounce off objects tagged "Plane" and stop it from sinking below a
 * fixed height. Catch starts its collection: it marks the item not live, plays a sound and spawns
 * a star effect. Items tagged "ItemTimeMachine" or "ItemMammothPowerUp" also slide toward the
 * right edge of the screen. After 0.3 seconds the Distroy coroutine adds one to the matching
 * DataManager count and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class Item : MonoBehaviour {

    public bool m_isLive;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

  private void OnTriggerEnter(Collider collider) {
    if (collider.tag == "Plane") {
      // Flips the vertical velocity and keeps 60% of it, so a fall at -10 becomes a bounce at 6,
      // while horizontal speed is kept.
      rigidbody.velocity = new Vector3(rigidbody.velocity.x, -rigidbody.velocity.y * 0.6f, rigidbody.velocity.z);
    }
  }
  private void OnTriggerStay(Collider collider) {
    if (collider.tag == "Plane") {
      // While overlapping the plane, the height is clamped to 1.59 so the item cannot settle
      // inside it.
      if (transform.position.y < 1.59f) {
        transform.position = new Vector3(transform.position.x, 1.59f, transform.position.z);
      }
    }
  }

    public void Catch()
    {
        m_isLive = false;

        SoundManager.Instance.PlayEffect(SoundManager.EEffect.ItemCatch);

        if (tag == "ItemTimeMachine")
        {
            // The target is 90% across the screen, 55% up and 25 units in front of the camera;
            // power-up items go lower, to 45%.
            Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.9f, Screen.height * 0.55f, 25f));
            iTween.MoveTo(gameObject, iTween.Hash("position", pos, "easeType", "linear", "time", 0.3));
        }
        else if (tag == "ItemMammothPowerUp")
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.9f, Screen.height * 0.45f, 25f));
            iTween.MoveTo(gameObject, iTween.Hash("position", pos, "easeType", "linear", "time", 0.3));
        }

        // The star effect gets a random roll between 0 and 360 degrees around z.
        GameObject prefeb = Instantiate(ParticleManager.Instance.m_starEffectPrefeb, transform.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360))) as GameObject;
        prefeb.GetComponent<StarEffect>().NormalEffect();

        StartCoroutine(Distroy());
    }

    IEnumerator Distroy()
    {
        // This wait matches the 0.3 second move, so the count goes up and the object is destroyed
        // only after it reaches its target.
        yield return new WaitForSeconds(0.3f);

        if (tag == "ItemTimeMachine")
        {
            DataManager.Instance.timeMachineItemCount.Value++;
        }
        else if (tag == "ItemMammothPowerUp")
        {
            DataManager.Instance.mammothPowerUpItemCount.Value++;
        }
        Destroy(gameObject);
    }
}
