/*
 * Drives the scripts through the scenes that Scenes builds and checks the results with xUnit. Each
 * test saves a hero and a level and loads a scene through SceneManager. It then sends messages as
 * a click or an animation event would, lets time pass with Host.Pass in 0.02 s frames, and asserts
 * on shown objects, animator flags, button fills and enemy health. xUnit builds a new instance for
 * every test, so the constructor runs before each one. The helpers read the current hero, enemy
 * and buttons from Scenes' fields, which each load replaces.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Invector;
using Xunit;

// What the scripts do, run through the scenes that the start builds.
public class ScriptTests {

	/// <summary>
	/// Both the scenes and PlayerPrefs are static, so a hero or level saved by an earlier test
	/// would otherwise decide how this test starts.
	/// </summary>
	public ScriptTests(){
		Scenes.Register ();
		PlayerPrefs.DeleteAll ();
	}

	static GameObject Hero { get { return Array.Find (Scenes.handler._character, h => h.activeSelf); } }
	static float Health { get { return Scenes.enemy.GetComponent<v_AIController> ().currentHealth; } }
	static bool IsDead1 { get { return Scenes.enemy.GetComponent<Animator> ().GetBool ("IsDead1"); } }
	static Collider EnemyCollider { get { return Scenes.enemy.GetComponent<Collider> (); } }

	static GameObject Slot(int index){
		return Hero.GetComponent<EffectScript> ().effArray [index];
	}

	static bool[] Shown(GameObject[] objects){
		return Array.ConvertAll (objects, o => o.activeSelf);
	}

	static void Play(int hero, int level){
		PlayerPrefs.SetInt ("_Character", hero);
		PlayerPrefs.SetInt (Constant._CurrentLevel, level);
		SceneManager.LoadScene ("GamePlay");
	}

	static void Press(int n){
		Scenes.handler.gameObject.SendMessage ("OnAction" + n);
	}

	static Button Button(int n){
		return Scenes.handler._actionButton [n - 1];
	}

	static float Fill(int n){
		return Button (n).transform.GetChild (0).gameObject.GetComponent<Image> ().fillAmount;
	}

	static float Turned(GameObject obj){
		// Gives the turn in degrees from w, which is the cosine of half the angle: 90 degrees
		// gives w of about 0.707, and 2 acos(0.707) is 90. Math.Min keeps a w rounded just above 1
		// from making acos NaN, and the absolute value folds turns into 0 to 180.
		return 2 * MathF.Acos (Math.Min (1, Math.Abs (obj.transform.localRotation.w))) * 180 / MathF.PI;
	}

	[Fact]
	public void HeroPickerShowsSavesAndLeaves(){
		var console = Console.Out;
		var output = new StringWriter ();
		Console.SetOut (output);
		SceneManager.LoadScene ("Main");
		Assert.Equal (new [] { true, false, false }, Shown (Scenes.picker.character));
		var picker = Scenes.picker;
		picker.gameObject.SendMessage ("_OnClickCharacter", 2);
		Assert.Equal (new [] { false, false, true }, Shown (picker.character));
		Assert.Equal (2, PlayerPrefs.GetInt ("_Character"));
		picker.gameObject.SendMessage ("_OnBack");
		// _OnBack is expected to reload Main, so Scenes.picker is a new object that still shows
		// the saved hero 2.
		Assert.NotSame (picker, Scenes.picker);
		Assert.Equal (new [] { false, false, true }, Shown (Scenes.picker.character));
		Scenes.picker.gameObject.SendMessage ("_OnNext");
		Console.SetOut (console);
		Assert.True (Scenes.levelSelection.activeSelf);
		Assert.False (Scenes.picker.gameObject.activeSelf);
		// Three sound lines are expected in this order, button1 then button twice; splitting after
		// the final newline leaves an empty last entry.
		Assert.Equal (new [] { "[sound] button1", "[sound] button", "[sound] button", "" }, output.ToString ().Split (Environment.NewLine));
	}

	[Fact]
	public void PlayStartShowsTheSavedHeroAtTheSavedLevel(){
		Play (0, 2);
		var handler = Scenes.handler;
		Assert.Equal (new [] { true, false, false }, Shown (handler._character));
		Assert.Equal (new [] { false, true, false }, Shown (handler.level));
		// Level 2 puts the hero on the second spawn point, at (20, 0, 5) turned 90 degrees.
		Assert.Equal (handler.sp [1].transform.position, Hero.transform.position);
		Assert.Equal (handler.sp [1].transform.rotation, Hero.transform.rotation);
		Assert.Null (Scenes.miniMap.m_Target);
		Host.Pass (1);
		// The mini map gets the hero only after time has passed, not during the load.
		Assert.Same (Hero, Scenes.miniMap.m_Target);
	}

	[Fact]
	public void PlayStartWithNothingSavedUsesHero0AtLevel1(){
		SceneManager.LoadScene ("GamePlay");
		Assert.Equal (new [] { true, false, false }, Shown (Scenes.handler._character));
		Assert.Equal (new [] { true, false, false }, Shown (Scenes.handler.level));
		Assert.Equal (Scenes.handler.sp [0].transform.position, Hero.transform.position);
	}

	[Fact]
	public void EachMoveRaisesItsFlagAndShowsItsSpell(){
		Play (1, 1);
		var animator = Hero.GetComponent<Animator> ();
		var effects = Hero.GetComponent<EffectScript> ();
		for (int n = 1; n <= 5; n++) {
			Press (n);
			// The magic layer weight and the spell's slot change within the press itself, while
			// the IsAction flag is checked only after one frame.
			Assert.Equal (1, animator.GetLayerWeight (animator.GetLayerIndex ("MagicLayer")));
			Assert.True (effects.effArray [n - 1].activeSelf);
			Host.Pass (Host.Step);
			Assert.True (animator.GetBool ("IsAction" + n));
			Host.Pass (1);
			Assert.False (animator.GetBool ("IsAction" + n));
		}
		Assert.All (effects.effArray [4..], slot => Assert.True (slot.activeSelf));
		// Positions are compared as their two-decimal strings, so float error from the parent
		// transforms doesn't fail the test.
		Assert.Equal (effects.posEffect2.position.ToString (), effects.effArray [1].transform.position.ToString ());
		Assert.Equal (effects.posEffect4.position.ToString (), effects.effArray [3].transform.position.ToString ());
	}

	[Fact]
	public void TheFlagTimerAlsoClearsAMovePressedWithinTheSameSecond(){
		Play (0, 1);
		var animator = Hero.GetComponent<Animator> ();
		Press (1);
		// Action 2 comes 0.5 s after action 1. 0.52 s later, 1.02 s after action 1, both flags are
		// expected off, so action 2's flag is cleared by action 1's timer before its own second is
		// up.
		Host.Pass (0.5f);
		Press (2);
		Host.Pass (0.52f);
		Assert.False (animator.GetBool ("IsAction1"));
		Assert.False (animator.GetBool ("IsAction2"));
	}

	[Fact]
	public void PressedButtonsCannotBePressedAndDrain(){
		Play (0, 1);
		for (int n = 1; n <= 5; n++) {
			Press (n);
			Assert.False (Button (n).interactable);
			Assert.Equal (1, Fill (n));
		}
		Host.Pass (0.3f);
		// 0.3 s is 15 frames; button 1 drains faster than the others, 0.95 against 0.97 to three
		// decimals.
		Assert.Equal (0.95f, Fill (1), 3);
		for (int n = 2; n <= 5; n++) {
			Assert.Equal (0.97f, Fill (n), 3);
		}
	}

	[Fact]
	public void Button1IsBackAfterAboutFourSecondsAndButton2AfterAboutTen(){
		Play (0, 1);
		Press (1);
		Press (2);
		// 3.9 s is 195 frames; button 1 is expected back by 4.5 s and button 2 by 10.5 s.
		Host.Pass (3.9f);
		Assert.False (Button (1).interactable);
		Host.Pass (0.6f);
		Assert.True (Button (1).interactable);
		Assert.False (Button (2).interactable);
		Host.Pass (6);
		Assert.True (Button (2).interactable);
	}

	[Fact]
	public void ChangeHeroReloadsWithTheSavedHero(){
		Play (0, 1);
		var handler = Scenes.handler;
		PlayerPrefs.SetInt ("_Character", 2);
		handler.gameObject.SendMessage ("ChangeCharter");
		Assert.NotSame (handler, Scenes.handler);
		Assert.Equal (new [] { false, false, true }, Shown (Scenes.handler._character));
	}

	[Fact]
	public void EffectsStartHiddenAndAnimationEventsShowTheirEffects(){
		Play (0, 1);
		var slots = Hero.GetComponent<EffectScript> ().effArray;
		Assert.All (slots, slot => Assert.False (slot.activeSelf));
		var events = new (string name, int slot, Func<RFX4_EffectEvent, GameObject> effect)[] {
			("Effect1Play", 0, e => e.Effect), ("_ActiveEffect2", 1, e => e.Effect), ("_ActiveEffect3", 2, e => e.Effect),
			("_ActiveCharacterEffect_2", 1, e => e.CharacterEffect), ("_ActiveCharacterEffect_3", 2, e => e.CharacterEffect),
			("_ActiveCharacterEffect2_2", 1, e => e.CharacterEffect2), ("_ActiveCharacterEffect2_3", 2, e => e.CharacterEffect2),
			("_ActiveCharacterEffect_5", 4, e => e.CharacterEffect), ("_ActiveCharacterEffect_5", 7, e => e.CharacterEffect) };
		// Each event's effect object is collected before any event is sent. The last two rows show
		// that one event, _ActiveCharacterEffect_5, turns on the effects of both slot 4 and slot
		// 7.
		var effects = Array.ConvertAll (events, e => e.effect (slots [e.slot].GetComponent<RFX4_EffectEvent> ()));
		Assert.All (effects, effect => Assert.False (effect.activeSelf));
		for (int i = 0; i < events.Length; i++) {
			Hero.SendMessage (events [i].name);
			Assert.True (effects [i].activeSelf, events [i].name);
		}
	}

	[Fact]
	public void DamageZoneTakes50AndPulsesIsDead1(){
		Play (0, 1);
		Press (2);
		// The hit takes 50 at once; IsDead1 rises a frame later and is off again 0.1 s after that.
		Slot (1).SendMessage ("OnTriggerEnter", EnemyCollider);
		Assert.Equal (150, Health);
		Host.Pass (Host.Step);
		Assert.True (IsDead1);
		Host.Pass (0.1f);
		Assert.False (IsDead1);
	}

	[Fact]
	public void ZonesReachAChildCollidersParentAndIgnoreOtherCollidersAndDisabledZones(){
		Play (0, 1);
		Press (2);
		var zone = Slot (1);
		var limb = new GameObject ("Limb");
		limb.tag = "Enemy";
		limb.transform.SetParent (Scenes.enemy.transform);
		// The collider sits on a tagged child of the enemy, yet the damage lands on the enemy's
		// own health.
		zone.SendMessage ("OnTriggerEnter", limb.AddComponent<Collider> ());
		Host.Pass (Host.Step);
		Assert.Equal (150, Health);
		Assert.True (IsDead1);
		zone.SendMessage ("OnTriggerEnter", new GameObject ("Rock").AddComponent<Collider> ());
		Assert.Equal (150, Health);
		zone.SetActive (false);
		// The call goes through reflection because SendMessage does nothing on an inactive object;
		// this checks that the zone script itself ignores contact while disabled.
		typeof (EnemyDamageCalculate).GetMethod ("OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic)
			.Invoke (zone.GetComponent<EnemyDamageCalculate> (), new object[] { EnemyCollider });
		Assert.Equal (150, Health);
	}

	[Fact]
	public void DelayedZoneTakes50OneSecondAfterContact(){
		Play (0, 1);
		Press (3);
		Slot (2).SendMessage ("OnTriggerEnter", EnemyCollider);
		Host.Pass (0.9f);
		Assert.Equal (200, Health);
		// The damage lands between 0.9 and 1.04 s after contact, that is between frames 45 and 52.
		Host.Pass (0.14f);
		Assert.Equal (150, Health);
		Assert.True (IsDead1);
		Host.Pass (0.1f);
		Assert.False (IsDead1);

		// A second enemy touches the zone 0.04 s after the first: each pulse ends on its own enemy.
		var other = new GameObject ("Enemy2");
		other.tag = "Enemy";
		other.AddComponent<v_AIController> ();
		var otherAnimator = other.AddComponent<Animator> ();
		Slot (2).SendMessage ("OnTriggerEnter", EnemyCollider);
		Host.Pass (0.04f);
		Slot (2).SendMessage ("OnTriggerEnter", other.AddComponent<Collider> ());
		// 1.2 s after the second contact both delays have run, and the enemy takes a second 50 and
		// drops to 100.
		Host.Pass (1.2f);
		Assert.Equal (100, Health);
		Assert.False (IsDead1);
		Assert.False (otherAnimator.GetBool ("IsDead1"));
	}

	[Fact]
	public void DelayedZoneDeactivatedDuringItsWaitAppliesNothing(){
		Play (0, 1);
		Press (3);
		Slot (2).SendMessage ("OnTriggerEnter", EnemyCollider);
		Host.Pass (0.5f);
		Slot (2).SetActive (false);
		Host.Pass (1);
		Assert.Equal (200, Health);
	}

	[Fact]
	public void ProjectileHitSwapsTheModelAndTakes50(){
		Play (0, 1);
		Press (1);
		var shot = Slot (0);
		shot.SendMessage ("OnCollisionEnter", new Collision { gameObject = Scenes.enemy });
		// The hit shows PhysicsObjects, hides the renderer and makes the body kinematic without
		// collisions, besides taking 50.
		Assert.True (shot.GetComponent<RFX4_ReplaceModelOnCollision> ().PhysicsObjects.activeSelf);
		Assert.False (shot.GetComponent<MeshRenderer> ().enabled);
		Assert.True (shot.GetComponent<Rigidbody> ().isKinematic);
		Assert.False (shot.GetComponent<Rigidbody> ().detectCollisions);
		Assert.Equal (150, Health);
		Assert.True (IsDead1);
		Host.Pass (0.22f);
		Assert.False (IsDead1);
	}

	[Fact]
	public void ProjectileSwapsOnlyOnceDamagesEachEnemyContactAndReenablingRestoresIt(){
		Play (0, 1);
		Press (1);
		var shot = Slot (0);
		var physicsObjects = shot.GetComponent<RFX4_ReplaceModelOnCollision> ().PhysicsObjects;
		// The ground hit does no damage but is expected to use up the swap: after PhysicsObjects
		// is hidden again, the two enemy hits leave it hidden while each takes 50.
		shot.SendMessage ("OnCollisionEnter", new Collision { gameObject = new GameObject ("Ground") });
		Assert.Equal (200, Health);
		physicsObjects.SetActive (false);
		shot.SendMessage ("OnCollisionEnter", new Collision { gameObject = Scenes.enemy });
		shot.SendMessage ("OnCollisionEnter", new Collision { gameObject = Scenes.enemy });
		Assert.False (physicsObjects.activeSelf);
		Assert.Equal (100, Health);
		shot.SetActive (false);
		shot.SetActive (true);
		Assert.True (shot.GetComponent<MeshRenderer> ().enabled);
		Assert.False (shot.GetComponent<Rigidbody> ().isKinematic);
		Assert.True (shot.GetComponent<Rigidbody> ().detectCollisions);
	}

	[Fact]
	public void RotatingEffectTurnsForItsLifeTime(){
		Play (0, 1);
		Press (4);
		Host.Pass (2);
		// About 90 degrees after 2 s is half of what 90 degrees a second would give, so the turn
		// is expected to stop when its lifetime ends.
		Assert.InRange (Turned (Slot (3)), 88, 92);
	}

	[Fact]
	public void RotatingEffectWithLifeTime0TurnsOnAndReenablingRestoresItsStartRotation(){
		Play (0, 1);
		Press (4);
		var effect = Slot (3);
		effect.GetComponent<RFX4_RotateAround> ().LifeTime = 0;
		Host.Pass (1.5f);
		// With LifeTime 0 the turn goes on: 1.5 s at 90 degrees a second is 135.
		Assert.InRange (Turned (effect), 133, 137);
		effect.SetActive (false);
		effect.SetActive (true);
		Assert.InRange (Turned (effect), 0, 0.5f);
	}

	[Fact]
	public void DelayedEffectShowsAfterItsDelay(){
		Play (0, 1);
		Press (5);
		var delayed = Slot (4).GetComponent<RFX4_StartDelay> ().ActivatedGameObject;
		Host.Pass (0.9f);
		Assert.False (delayed.activeSelf);
		Host.Pass (0.12f);
		Assert.True (delayed.activeSelf);
	}

	[Fact]
	public void DisablingTheDelayedEffectBeforeItsDelayCancelsIt(){
		Play (0, 1);
		Press (5);
		Host.Pass (0.5f);
		Slot (4).SetActive (false);
		Host.Pass (1);
		Assert.False (Slot (4).GetComponent<RFX4_StartDelay> ().ActivatedGameObject.activeSelf);
	}

	[Fact]
	public void ConstantShowsHidesAndLoadsScenes(){
		var panel = new GameObject ("Panel");
		Constant.ShowHideObject (panel, false);
		Assert.False (panel.activeSelf);
		Constant.ShowHideObject (panel, true);
		Assert.True (panel.activeSelf);
		Constant.LoadSceneName ("GamePlay");
		Assert.Equal ("GamePlay", Host.SceneName);
	}
}
