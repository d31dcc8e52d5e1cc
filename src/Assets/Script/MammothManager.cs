/*
 * Keeps a pool of 30 mammoth objects that a punched object runs into along the x axis. LateStart
 * must run first: it creates the pool off to the side at x = 100, and GameManager calls it once
 * through MainMenu or Tutorial. ResetMommoth spreads the pool out ahead of a start x and sets the
 * normal power and colour. PosResetMommoth only moves them again, while MommothPowerUp raises the
 * power and turns them red. DisableMomoth hides them, either right away or after half a second
 * through the coroutine.
 */
using UnityEngine;
using System.Collections;

public class MammothManager : MonoBehaviour {

  #region 인스턴스화 & 초기화

  private static MammothManager _instance;

  #region 인스펙터
  public GameObject m_mammothPrefeb;
  #endregion

  /// <summary>
  /// Set to 0 by ResetMommoth.
  /// </summary>
  public int m_momothCollisionCount;

  public GameObject[] m_mammoths;

  public Vector2 m_momothPower;

  public GameObject m_mammothEffect;

  private Vector3 m_pos;
  private Color32 m_normalColor;
  private Color32 m_itemColor;

  public static MammothManager Instance
  {
    get
    {
      //처음 호출될시 instance는 null이다
      if (_instance == null)
      {
        _instance = FindObjectOfType(typeof(MammothManager)) as MammothManager;

        //Scene에 찾는 Type 게임 매니저가 없다면 
        if (_instance == null)
        {
          _instance = new GameObject("Mammoth Manager").AddComponent<MammothManager>();
        }
      }
      return _instance;
    }
  }
  #endregion

	// Use this for initialization
	void Start () {

	}

  public void LateStart() {
    // The pool size of 30 is also the loop bound used by every method below.
    m_mammoths = new GameObject[30];
    m_momothPower = new Vector2(7f, 30f);
    m_pos = new Vector3(100, 0, 0);

    m_normalColor = new Color32(232, 232, 232, 255);
    m_itemColor = new Color32(255, 0, 0, 255);

    for (int i = 0; i < 30; i++)
    {
      m_mammoths[i] = Instantiate(m_mammothPrefeb, m_pos, Quaternion.AngleAxis(270, Vector3.up)) as GameObject;
    }
  }

  /// <summary>
  /// The first mammoth is placed at m_punchForce + a_posX plus a random gap, so stronger punches
  /// push the mammoths further out.
  /// </summary>
  public void ResetMommoth(float a_posX)
  {
      m_momothPower.x = 15f;
      m_momothPower.y = 27f;

      // For GANG_BABA the power x is scaled by 1.02 + 0.02 * unlockLevel, capped at 4, so unlock
      // level 2 gives 15 * 1.06 = 15.9; a skin unlock of 0 gives -1 and a factor of 1.00.
      int unlockLevel = DataManager.Instance.GetSkinUnlock(DataManager.Instance.curCharMode.Value) - 1;

      //비비디 추가 데미지
      if (DataManager.Instance.curCharMode.Value == (int)GameManager.ECharMode.GANG_BABA) {
        m_momothPower.x *= 1.02f + 0.02f * (unlockLevel > 4 ? 4 : unlockLevel);
      print(1.02f + 0.02f * (unlockLevel > 4 ? 4 : unlockLevel));
      print(m_momothPower.x);
      }

      m_momothCollisionCount = 0;
      m_pos.x = GameManager.Instance.m_punchForce + a_posX;
      for (int i = 0; i < 30; i++)
      {
          // Each gap is random between 80 and 130 plus 5% of punch force; force 100 gives gaps
          // from 85 to 135.
          m_pos.x += UnityEngine.Random.Range(GameManager.Instance.m_punchForce * 0.05f + 80f, GameManager.Instance.m_punchForce * 0.05f + 130f);
          m_mammoths[i].transform.position = m_pos;
          m_mammoths[i].transform.FindChild("Box001").renderer.enabled = true;
          m_mammoths[i].transform.FindChild("Box001").renderer.material.color = m_normalColor;
      }
  }

  /// <summary>
  /// Moves the pool again from 20% of punch force past a_posX, keeping power, colour and visibility
  /// as they are.
  /// </summary>
  public void PosResetMommoth(float a_posX) {
    m_pos.x = GameManager.Instance.m_punchForce * 0.2f + a_posX;
    for (int i = 0; i < 30; i++) {
      m_pos.x += UnityEngine.Random.Range(GameManager.Instance.m_punchForce * 0.05f + 80f, GameManager.Instance.m_punchForce * 0.05f + 130f);
      m_mammoths[i].transform.position = m_pos;
    }
  }

  /// <summary>
  /// Sets the power-up values and red colour; the next ResetMommoth sets them back to normal.
  /// </summary>
  public void MommothPowerUp()
  {
      //아이템 사용시 업그레이드 됨.
      m_momothPower.x = 30f;
      m_momothPower.y = 45f;

      int unlockLevel = DataManager.Instance.GetSkinUnlock(DataManager.Instance.curCharMode.Value) - 1;

      //비비디 추가 데미지
      if (DataManager.Instance.curCharMode.Value == (int)GameManager.ECharMode.GANG_BABA)
          m_momothPower.x *= 1.02f + 0.02f * (unlockLevel > 4 ? 4 : unlockLevel);

      for (int i = 0; i < 30; i++)
      {
          m_mammoths[i].transform.FindChild("Box001").renderer.material.color = m_itemColor;
      }
  }

  public void DisableMomoth() {
    for (int i = 0; i < 30; i++) {
      m_mammoths[i].transform.FindChild("Box001").renderer.enabled = false;
    }
  }

	// Update is called once per frame
	void Update () {

	}

  /// <summary>
  /// Waits half a second of scaled game time before hiding the mammoths.
  /// </summary>
  public IEnumerator DisableMommothCoroutine()
  {
    yield return new WaitForSeconds(0.5f);
    DisableMomoth();
  }
}
