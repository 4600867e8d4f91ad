// The start: does Unity's part for the scripts in src/ on the stand-in. It loads the first scene,
// then reads standard input a line at a time, each a player's action or a host event, and prints
// after each what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Invector;

/// <summary>
/// Plays the engine's part for the scripts from a console. It registers the two scenes, loads build
/// index 0, which is Main, and then reads standard input one line at a time. Each line is echoed
/// and split into words. Do either refuses it with a message or acts on the current scene's scripts
/// by SendMessage, as a click or an animation event would, or lets game time pass through
/// Host.Pass. After every line, whether refused, failed or done, Show prints the scene's state
/// again.
/// </summary>
static class Program {

	static readonly string[] mainLines = { "pick", "next", "back", "level" };
	static readonly string[] playLines = { "action", "change", "event", "zone", "zone1", "shot" };

	static void Main(){
		Scenes.Register ();
		Application.LoadLevel (0);
		Show ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Console.WriteLine ("> " + line);
			try {
				// Empty entries are dropped, so repeated spaces make no empty words; a blank line
				// gives no words at all, which Do reports as an unknown line.
				var refused = Do (line.Split (' ', StringSplitOptions.RemoveEmptyEntries));
				if (refused != null) Console.WriteLine (refused);
			} catch (Exception e) {
				// Catching here keeps the loop alive; an exception from inside a script keeps its
				// own type, because Host.Call rethrows the inner exception of the reflective call.
				Console.WriteLine (e.GetType ().Name + ": " + e.Message);
			}
			Show ();
		}
	}

	// Carries out one line; returns what to say when it can't be done.
	static string Do(string[] words){
		string command = words.Length > 0 ? words [0] : "";
		// n is -1 when the second word is missing or not an integer, and every range check below
		// refuses -1; for example "pick x" gets "there are heroes 0 to 2".
		int n = words.Length > 1 && int.TryParse (words [1], out var number) ? number : -1;
		// wait is handled before the scene check, so it works in either scene. The invariant
		// culture makes "0.5" parse the same on any machine, and "wait 1" runs 50 frames of
		// Host.Step. A wait without a number falls through and is refused as unknown.
		if (command == "wait" && words.Length > 1 && float.TryParse (words [1], CultureInfo.InvariantCulture, out var seconds)) {
			Host.Pass (seconds);
			return null;
		}
		var scene = Array.IndexOf (mainLines, command) >= 0 ? "Main" : Array.IndexOf (playLines, command) >= 0 ? "GamePlay" : null;
		if (scene == null) return "unknown line: " + string.Join (" ", words);
		// A known command for the other scene is refused, since that scene's fields in Scenes
		// still point at objects dropped by the last load.
		if (scene != Host.SceneName) return "the scene " + Host.SceneName + " can't take " + command;

		var picker = Scenes.picker.gameObject;
		switch (command) {
		case "level":
			if (!Scenes.levelSelection.activeInHierarchy) return "the level selection is not shown";
			if (n < 1 || n > 3) return "there are levels 1 to 3";
			PlayerPrefs.SetInt (Constant._CurrentLevel, n);
			Constant.LoadSceneName ("GamePlay");
			return null;
		case "pick":
			if (!picker.activeInHierarchy) return "the hero picker is not shown";
			if (n < 0 || n > 2) return "there are heroes 0 to 2";
			picker.SendMessage ("_OnClickCharacter", n);
			return null;
		case "next":
		case "back":
			if (!picker.activeInHierarchy) return "the hero picker is not shown";
			picker.SendMessage (command == "next" ? "_OnNext" : "_OnBack");
			return null;
		case "action":
			if (n < 1 || n > 5) return "there are action buttons 1 to 5";
			// A cooling button is refused, as a player couldn't click it; the tests' Press sends
			// the message without this check.
			if (!Scenes.handler._actionButton [n - 1].interactable) return "action button " + n + " can't be pressed yet";
			Scenes.handler.gameObject.SendMessage ("OnAction" + n);
			return null;
		case "change":
			Scenes.handler.gameObject.SendMessage ("ChangeCharter");
			return null;
		case "event":
			// GetMethod without binding flags finds public methods only, so only EffectScript's
			// public methods count as events; an unknown name gets a message here, where
			// SendMessage would drop it silently.
			if (words.Length < 2 || typeof (EffectScript).GetMethod (words [1]) == null) return "the hero's animation has no such event";
			Hero ().SendMessage (words [1]);
			return null;
		}
		// The enemy meets a spell: physics only touches active objects.
		var spell = Hero ().GetComponent<EffectScript> ().effArray [command == "shot" ? 0 : command == "zone" ? 1 : 2];
		// The slot comes from the command: shot is slot 0, zone slot 1 and zone1 slot 2, the
		// spells of actions 1 to 3.
		if (!spell.activeInHierarchy) return "the " + command + " spell is not shown, so it hits nothing";
		if (command == "shot") {
			// The projectile reacts to a collision and gets a Collision naming the enemy; the
			// zones are triggers and get the enemy's Collider.
			spell.SendMessage ("OnCollisionEnter", new Collision { gameObject = Scenes.enemy });
		} else {
			spell.SendMessage ("OnTriggerEnter", Scenes.enemy.GetComponent<Collider> ());
		}
		return null;
	}

	static GameObject Hero(){
		return Array.Find (Scenes.handler._character, h => h.activeSelf);
	}

	static string Shown(GameObject[] objects, int first){
		var shown = new List<int> ();
		for (int i = 0; i < objects.Length; i++) {
			if (objects [i].activeSelf) shown.Add (i + first);
		}
		return shown.Count == 0 ? "none" : string.Join (" ", shown);
	}

	static UnityEngine.Object shownScene;

	static void Show(){
		UnityEngine.Object scene = Host.SceneName == "Main" ? Scenes.picker : Scenes.handler;
		// References are compared rather than names because each load builds new objects; a reload
		// of GamePlay, as after change, still prints a load line.
		if (scene != shownScene) Console.WriteLine ("  scene " + Host.SceneName + " loaded");
		shownScene = scene;
		Console.Write ("  [" + Host.SceneName + "] ");
		if (Host.SceneName == "Main") {
			Console.WriteLine ("picker " + (Scenes.picker.gameObject.activeSelf ? "shown" : "hidden") + ", heroes shown: " + Shown (Scenes.picker.character, 0)
				+ " | level selection " + (Scenes.levelSelection.activeSelf ? "shown" : "hidden"));
			return;
		}
		var handler = Scenes.handler;
		var hero = Hero ();
		var target = Scenes.miniMap.m_Target;
		Console.WriteLine ("heroes shown: " + Shown (handler._character, 0) + ", at " + hero.transform.position + " turned " + hero.transform.rotation
			+ " | levels shown: " + Shown (handler.level, 1) + " | mini map on " + (target ? target.name : "nothing"));

		Console.Write ("  buttons:");
		for (int i = 0; i < 5; i++) {
			var button = handler._actionButton [i];
			var fill = button.transform.GetChild (0).gameObject.GetComponent<UnityEngine.UI.Image> ().fillAmount;
			Console.Write (FormattableString.Invariant ($" {i + 1} fill {fill:F2} {(button.interactable ? "ready" : "cooling")} |"));
		}
		var animator = hero.GetComponent<Animator> ();
		Console.Write (" IsAction1-5:");
		for (int i = 1; i <= 5; i++) {
			Console.Write (animator.GetBool ("IsAction" + i) ? " on" : " off");
		}
		Console.WriteLine (FormattableString.Invariant ($", magic layer {animator.GetLayerWeight (animator.GetLayerIndex ("MagicLayer")):F2}"));

		var slots = hero.GetComponent<EffectScript> ().effArray;
		Console.Write ("  effect slots shown: " + Shown (slots, 0) + " | event effects shown:");
		for (int i = 0; i < slots.Length; i++) {
			var effectEvent = slots [i].GetComponent<RFX4_EffectEvent> ();
			// Slot 3 has no RFX4_EffectEvent; GetComponent then gives null, which the implicit
			// bool turns into false.
			if (!effectEvent) continue;
			foreach (var effect in new [] { effectEvent.Effect, effectEvent.CharacterEffect, effectEvent.CharacterEffect2 }) {
				if (effect.activeSelf) Console.Write (" " + i + "." + effect.name);
			}
		}
		Console.WriteLine (" | slot 1 at " + slots [1].transform.position + ", slot 3 at " + slots [3].transform.position);

		var enemy = Scenes.enemy;
		var delayed = slots [4].GetComponent<RFX4_StartDelay> ().ActivatedGameObject;
		Console.WriteLine ("  enemy health " + enemy.GetComponent<v_AIController> ().currentHealth + ", IsDead1 " + enemy.GetComponent<Animator> ().GetBool ("IsDead1")
			+ " | rotating effect turned " + slots [3].transform.localRotation + " | delayed effect " + (delayed.activeInHierarchy ? "shows" : "hidden"));
	}
}
