using UnityEngine;

//별 이펙트 (AngryPointEffect 와 같다)
public class StarEffect : AngryPointEffect {
}
