using UnityEngine;

//배경 레이어: m_offset 만큼 텍스쳐를 스크롤한다
public class Sprite : MonoBehaviour {
	public float m_offset;

	void Update () {
		// An m_offset of 500 scrolls the texture by 0.5 in UV.
		renderer.material.mainTextureOffset = new Vector2(m_offset * 0.001f, 0.0f);
	}
}
