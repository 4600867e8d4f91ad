// The two scenes in build order, built in code as the scene files would hold them; the art is a
// blank placeholder. The start and the tests load them through the stand-in's Host.
using UnityEngine;
using UnityEngine.UI;
using Invector;

/// <summary>
/// Each field points at an object of the last build of its scene. A load replaces only its own
/// scene's fields, so the other scene's fields keep dropped objects.
/// </summary>
public static class Scenes {

	// "Main"
	public static CharacterSelection picker;
	public static GameObject levelSelection;

	// "GamePlay"
	public static CharacterHandler handler;
	public static bl_MiniMap miniMap;
	public static GameObject enemy;

	public static void Register(){
		// The order sets the build indices: Main is 0 and GamePlay is 1.
		Host.Register (("Main", BuildMain), ("GamePlay", BuildGamePlay));
	}

	static void BuildMain(){
		var audio = new GameObject ("AudioManager");
		audio.AddComponent<AudioSource> ();
		var manager = audio.AddComponent<AudioManager> ();
		// The clip names are what the audio source prints, the sound lines that the picker test
		// expects.
		manager.buttonClip = new AudioClip { name = "button" };
		manager.buttonClip1 = new AudioClip { name = "button1" };

		picker = new GameObject ("CharacterSelection").AddComponent<CharacterSelection> ();
		picker.mainPanel = new GameObject ("MainPanel");
		picker.character = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// The heroes are children of the picker's object, so hiding that object takes them out
			// of the hierarchy too.
			picker.character [i] = Child ("HeroModel" + i, picker.gameObject);
		}
		levelSelection = new GameObject ("LevelSelection");
		// The level selection starts hidden; the picker test expects it shown after _OnNext.
		levelSelection.SetActive (false);
		picker.levelSelection = levelSelection;
	}

	static void BuildGamePlay(){
		var controller = new GameObject ("GamePlayController").AddComponent<GamePlayController> ();
		controller.miniMap = new GameObject ("MiniMap");
		miniMap = controller.miniMap.AddComponent<bl_MiniMap> ();

		handler = new GameObject ("CharacterHandler").AddComponent<CharacterHandler> ();
		handler._character = new GameObject[3];
		handler.level = new GameObject[3];
		handler.sp = new GameObject[3];
		handler._actionButton = new Button[5];
		for (int i = 0; i < 3; i++) {
			handler._character [i] = Hero (i);
			handler.level [i] = new GameObject ("Level" + (i + 1));
			handler.sp [i] = new GameObject ("SpawnPoint" + (i + 1));
			// Spawn point i sits at (10(i+1), 0, 5i), turned 90i degrees about y: the second one,
			// used for level 2, is at (20, 0, 5) turned 90.
			handler.sp [i].transform.position = new Vector3 (10 * (i + 1), 0, 5 * i);
			handler.sp [i].transform.rotation = Quaternion.Euler (0, 90 * i, 0);
		}
		for (int i = 0; i < 5; i++) {
			handler._actionButton [i] = new GameObject ("ActionButton" + (i + 1)).AddComponent<Button> ();
			// Fills start empty; the tests expect 1 right after a press.
			Child ("Fill", handler._actionButton [i].gameObject).AddComponent<Image> ().fillAmount = 0;
		}

		enemy = new GameObject ("Enemy");
		enemy.tag = "Enemy";
		// With 200 health, one 50-point hit leaves 150, as the damage tests expect.
		enemy.AddComponent<v_AIController> ().currentHealth = 200;
		enemy.AddComponent<Animator> ();
		enemy.AddComponent<Collider> ();
	}

	// Slot i is action i+1's spell (action 5 has slots 4 to 7). Slots 0 to 4 carry the spell
	// scripts; the slots that the animation events use hold an RFX4_EffectEvent.
	static GameObject Hero(int index){
		var hero = new GameObject ("Hero" + index);
		hero.AddComponent<Animator> ().layers = new [] { "Base Layer", "MagicLayer" };
		var effects = hero.AddComponent<EffectScript> ();
		effects.posEffect2 = Child ("PosEffect2", hero).transform;
		// Set after parenting, so this is the world position; the hero sits unturned at the
		// origin, so the local position is equal.
		effects.posEffect2.position = new Vector3 (0, 1, 2);
		effects.posEffect4 = Child ("PosEffect4", hero).transform;
		effects.posEffect4.position = new Vector3 (0, 2, 4);
		var slots = effects.effArray = new GameObject[8];
		for (int i = 0; i < 8; i++) {
			slots [i] = Child ("Effect" + (i + 1), hero);
			// Slot 3, the rotating effect, gets no RFX4_EffectEvent, and Program.Show checks for
			// that.
			if (i == 3) continue;
			var effectEvent = slots [i].AddComponent<RFX4_EffectEvent> ();
			// The three event effects start inactive, so an animation event visibly turns each one
			// on.
			effectEvent.Effect = Child ("Effect", slots [i], false);
			effectEvent.CharacterEffect = Child ("CharacterEffect", slots [i], false);
			effectEvent.CharacterEffect2 = Child ("CharacterEffect2", slots [i], false);
		}

		slots [0].AddComponent<Rigidbody> ();
		slots [0].AddComponent<MeshRenderer> ();
		slots [0].AddComponent<RFX4_ReplaceModelOnCollision> ().PhysicsObjects = Child ("PhysicsObjects", slots [0]);
		slots [1].AddComponent<EnemyDamageCalculate> ();
		slots [2].AddComponent<EnemyDamageCalculate1> ();
		// A turn of 90 degrees about y, which the tests read as 90 degrees a second: 135 after 1.5
		// s.
		slots [3].AddComponent<RFX4_RotateAround> ().RotateVector = new Vector3 (0, 90, 0);
		slots [4].AddComponent<RFX4_StartDelay> ().ActivatedGameObject = Child ("Delayed", slots [4]);
		return hero;
	}

	static GameObject Child(string name, GameObject parent, bool active = true){
		var child = new GameObject (name);
		child.transform.SetParent (parent.transform);
		child.SetActive (active);
		return child;
	}
}
