// Small working replacements for the three asset packages that the scripts use and no registry
// serves: only the members that src/ calls, written from their callers.
using UnityEngine;

namespace Invector {

	// The enemy's AI controller; the damage scripts read and write its health.
	public class v_AIController : MonoBehaviour {
		public float currentHealth;
	}
}

// The mini map; m_Target is the object that it follows.
public class bl_MiniMap : MonoBehaviour {
	public GameObject m_Target;
}

// Shows the effect object that it holds for each of the hero's animation events.
public class RFX4_EffectEvent : MonoBehaviour {
	public GameObject Effect;
	public GameObject CharacterEffect;
	public GameObject CharacterEffect2;

	public void ActivateEffect (){
		Effect.SetActive (true);
	}

	public void ActivateCharacterEffect (){
		CharacterEffect.SetActive (true);
	}

	public void ActivateCharacterEffect2 (){
		CharacterEffect2.SetActive (true);
	}
}
