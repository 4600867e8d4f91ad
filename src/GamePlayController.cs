using UnityEngine;

/// <summary>
/// The gameplay scene's controller, reached through Instance once it wakes.
/// </summary>
public class GamePlayController : MonoBehaviour {

	public static GamePlayController Instance;

	// Carries the bl_MiniMap that CharacterHandler points at the hero.
	public GameObject miniMap;

	void Awake(){
		Instance = this;
	}
}
