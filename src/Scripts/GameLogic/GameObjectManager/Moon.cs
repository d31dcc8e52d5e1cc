/*
 * Drives a punchable target tagged Moon, Jupiter or Ray. TriggerMoon launches it, and one second
 * later a coroutine scatters one item pickup and a number of point pickups, both chosen by tag;
 * four seconds after that EndGame is called. Touching the MoonPlane trigger plays a bounce burst
 * and a camera animation and also ends the game. The GameManager flag m_isAngryItem, set by the
 * punch logic, adds one extra power-up and is cleared once used.
 */
using UnityEngine;
using System.Collections;

public class Moon : MonoBehaviour {
	public GameObject m_angryPointPrefeb;
	public GameObject m_itemTimeMachinePrefeb;
	public GameObject m_itemMammothPowerUpPrefeb;
	public GameObject m_boundParticle;
	public bool m_isLive;

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void ResetPosition ()
	{
		rigidbody.isKinematic = true;
		transform.position = new Vector3(-13.0f,35.0f,0);

		if(this.gameObject.tag == "Ray")
		{
			transform.FindChild("ray").animation.Stop();
		}
	}

	public void TriggerMoon(int a_apCount)
	{
		m_isLive = false;
		rigidbody.isKinematic = false;

		if(this.gameObject.tag == "Moon")
		{
			SoundManager.Instance.PlayEffect(SoundManager.EEffect.PerfectPunch);
		}
		else if(this.gameObject.tag == "Jupiter")
		{
			SoundManager.Instance.PlayEffect(SoundManager.EEffect.PerfectPunch);
		}
		else if(this.gameObject.tag == "Ray")
		{
			SoundManager.Instance.PlayEffect(SoundManager.EEffect.PerfectPunch);
		}

		animation.Stop();
		// A fixed launch up and to the right at 5 units/s on each axis, the same for every tag.
		rigidbody.velocity = new Vector3(5.0f,5.0f,0.0f);
		StartCoroutine(DistroyCoroutine(a_apCount));
	}

	/// <summary>
	/// The tag overrides the passed count: Moon gives 10 points, Jupiter 12 and Ray 15; any other
	/// tag keeps a_apCount, and itemRnd stays 0.
	/// </summary>
	IEnumerator DistroyCoroutine(int a_apCount)
	{
		yield return new WaitForSeconds(1.0f);
		Camera.main.animation.Stop();

		int itemRnd = 0;

		if(tag == "Moon")
		{
			// Random.Range with ints excludes its max, so Moon rolls 0–7 and always drops the
			// power-up; Jupiter gets the time machine 1 time in 9 and Ray 2 in 10.
			itemRnd = Random.Range(0,8);
			a_apCount = 10;
		}
		else if(this.gameObject.tag == "Jupiter")
		{
			itemRnd = Random.Range(0,9);
			a_apCount = 12;
		}
		else if(this.gameObject.tag == "Ray")
		{
			itemRnd = Random.Range(0,10);
			a_apCount = 15;
		}

		if(itemRnd >= 8)
		{
			// Pickups spawn at integer x 5–10, y 10–15 and z -2, spin randomly, fall under gravity
			// and are destroyed after 5 seconds.
			GameObject angryPoint = (GameObject)Instantiate(m_itemTimeMachinePrefeb,  new Vector3(Random.Range(5,11),Random.Range(10,16),-2.0f),   			
			                                                Quaternion.Euler(Random.Range(-100,100),Random.Range(-100,100),Random.Range(-100,100)));
			angryPoint.rigidbody.AddTorque(Random.Range(5000,10000),Random.Range(5000,10000),0.0f);
			angryPoint.rigidbody.useGravity = true;
			angryPoint.GetComponent<Item>().m_isLive = true;
			Destroy(angryPoint,5.0f);
		}
		else
		{
			GameObject angryPoint = (GameObject)Instantiate(m_itemMammothPowerUpPrefeb,  new Vector3(Random.Range(5,11),Random.Range(10,16),-2.0f),   			
			                                                Quaternion.Euler(Random.Range(-100,100),Random.Range(-100,100),Random.Range(-100,100)));
			angryPoint.rigidbody.AddTorque(Random.Range(5000,10000),Random.Range(5000,10000),0.0f);
			angryPoint.rigidbody.useGravity = true;
			angryPoint.GetComponent<Item>().m_isLive = true;
			Destroy(angryPoint,5.0f);
		}

		// Cleared here so the extra power-up drops only once per angry punch.
		if(GameManager.Instance.m_isAngryItem == true)
		{
			GameObject angryPoint = (GameObject)Instantiate(m_itemMammothPowerUpPrefeb,  new Vector3(Random.Range(5,11),Random.Range(10,16),-2.0f),   			
			                                                Quaternion.Euler(Random.Range(-100,100),Random.Range(-100,100),Random.Range(-100,100)));
			angryPoint.rigidbody.AddTorque(Random.Range(5000,10000),Random.Range(5000,10000),0.0f);
			angryPoint.rigidbody.useGravity = true;
			angryPoint.GetComponent<Item>().m_isLive = true;
			Destroy(angryPoint,5.0f);
			GameManager.Instance.m_isAngryItem = false;
		}

		for(int i=0; i<a_apCount; ++i)
		{
			GameObject angryPoint = (GameObject)Instantiate(m_angryPointPrefeb,  new Vector3(Random.Range(5,11),Random.Range(10,16),-2.0f),   			
			                                                Quaternion.Euler(Random.Range(-100,100),Random.Range(-100,100),Random.Range(-100,100)));
			angryPoint.rigidbody.AddTorque(Random.Range(5000,10000),Random.Range(5000,10000),0.0f);
			angryPoint.rigidbody.useGravity = true;
			angryPoint.GetComponent<AngryPointNormal>().m_isLive = true;
			Destroy(angryPoint,5.0f);
		}

		StartCoroutine(EndGameCoroutine());
	}

	/// <summary>
	/// Stops the target and ends the game four seconds after the pickups spawn.
	/// </summary>
	IEnumerator EndGameCoroutine()
	{
		yield return new WaitForSeconds(4.0f);
		
		rigidbody.velocity = Vector3.zero;
		GameManager.Instance.EndGame();
	}

	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "MoonPlane")
		{
			SoundManager.Instance.PlayEffect(SoundManager.EEffect.BoundEffect);
			
			m_boundParticle.transform.position = new Vector3(transform.position.x,1.5f,-5.0f);
			
			ParticleEmitter temp = m_boundParticle.GetComponent<ParticleEmitter>();
			temp.emit = true;						//뿌릴꼬냐
			m_boundParticle.renderer.enabled = true;//파티클



			// With 0.6 this gives minSize 1.1, maxSize and sizeGrow 3.3, upward speed 6 and random
			// speed (6, 6, 9).
			float temp2 = 0.59999996f;

			temp.minSize = temp2+0.5f;

			temp.maxSize = temp2*3.0f+1.5f;
			temp.localVelocity = new Vector3(0,temp2*10,0);
			temp.rndVelocity =  new Vector3(temp2*10,temp2*10,temp2*15);
			m_boundParticle.GetComponent<ParticleAnimator>().sizeGrow = temp2*3.0f+1.5f;


			animation.Stop();
			Camera.main.animation.Play("CameraAni");
			Camera.main.animation.wrapMode = WrapMode.Once;
			rigidbody.velocity = Vector3.zero;
			// Started by name; it hides the burst after one particle lifetime.
			StartCoroutine("DisableParticle");
			GameManager.Instance.EndGame();
		}
	}

	IEnumerator DisableParticle()
	{
		// Waiting maxEnergy, the longest particle lifetime, lets particles already emitted finish
		// before the renderer is hidden.
		yield return new WaitForSeconds(m_boundParticle.GetComponent<ParticleEmitter>().maxEnergy);
		m_boundParticle.GetComponent<ParticleEmitter>().emit = false;
		m_boundParticle.renderer.enabled = false;
	}
}
