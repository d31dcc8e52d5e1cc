/*
 * Singleton that toggles background effects by enum. Of the three cases, only BGAngry changes
 * anything: it enables or disables the m_bgAngry renderer.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
	private static ParticleManager _instance;

	public GameObject m_bgFire;
	public GameObject m_bgSmoke;
	public GameObject m_bgAngry;
	public GameObject m_starEffectPrefeb;
	public GameObject m_angryPointEffectPrefeb;

	public enum EParticle
	{
		BGFire,
		BGSmoke,
		BGAngry
	}

	public static ParticleManager Instance{
		get{
			// Finds an existing manager in the scene first; otherwise it creates an empty one,
			// whose public object fields start unset.
			if(null == _instance){
				_instance = GameObject.FindObjectOfType(typeof(ParticleManager)) as ParticleManager;
				
				if(_instance == null){
					_instance = new GameObject("Particle Manager").AddComponent<ParticleManager>();
				}
			}	
			
			return _instance;
		}
	}

	void Start ()
	{
	}
	
	void Update ()
	{
	}

	public void DisEmitBGAll()
	{
	}

	public void EmitBG(EParticle a_eParticle)
	{
		switch(a_eParticle)
		{
		case EParticle.BGFire:
			break;
			
		case EParticle.BGSmoke:
			break;

		case EParticle.BGAngry:
			// Hidden again by DisEmitBG, which PunchManager's DisableAngry calls half a second
			// after an angry punch.
			m_bgAngry.renderer.enabled = true;
			break;
		}
	}

	public void DisEmitBG(EParticle a_eParticle)
	{
		switch(a_eParticle)
		{
		case EParticle.BGFire:
			break;
			
		case EParticle.BGSmoke:
			break;
			
		case EParticle.BGAngry:
			m_bgAngry.renderer.enabled = false;
			break;
		}
	}
}
