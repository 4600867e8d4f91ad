/*
 * Keeps shared game state in static fields on one class, so any script can read or change it
 * without a reference. It holds key strings, flags and counters for level, ad, helicopter and
 * objective flow, fixed number tables, store page addresses and a few scene helpers. Static fields
 * live for the whole run and are not reset when a scene loads, so a flag left set carries into the
 * next scene unless some script clears it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Constant : MonoBehaviour {

	/// <summary>
	/// These strings serve as keys, as _CurrentLevel does with PlayerPrefs in CharacterHandler;
	/// changing one leaves values saved under the old string unreachable.
	/// </summary>
	public static string _Cash = "Cash";

	public static string _CurrentLevel = "currentLevel";
	public static string _LevelCompleted = "completed";

	public static string _Weapon0 = "Gun0";
	public static string _h1 = "H1";
	public static string _h2 = "H2";
	public static string _h3 = "H3";
	public static string _Weapon4 = "Gun4";
	public static string _Weapon5 = "Gun5";
	public static string _Weapon6 = "Gun6";
	public static string _Weapon7 = "Gun7";
	public static string _Weapon8 = "Gun8";
	public static string _Helliopter = "Helic";

	public static string _GameMusic = "Music";
	public static string _GameSound = "Sound";

	public static string _dName = string.Empty;

	//Rate Us
	public static int RateUsCount = 0;
	public static bool IsExitShow = false;
	public static int AdShown = 0;

	//Bomb
	public static bool isBombDisplay = false;
	public static string _totalCash = "cash";
	public static string _devString = "_GT";
	public static bool _loadLevelSelection = false;


	//Waste Bottle
	public static int _bottleTotal = 0;
	public static int _bottleCount = 0;

	//Helicoptor
	public static bool isCarEnter = false;
	public static bool isCarExit = true;
	public static bool gamepause = false;
	public static bool gameover = false;


	//Helicopter
    public static int weaponIndex = 0;
    public static int helicopterIndex=0;


	//Objective
	public static bool isObjectiveDisplay = false;
    public static bool isMoveToLevelSelection = false;

	//Helicopter Unlock
	public static bool  _isHeli1Unlock= false;
	public static bool _isHeli2Unlock = false;

	public static int TotalEnemy = 0;
	public static int killEnemy = 0;
	public static bool isLevelUp = false;


	//Level7
	public static int TotalBomb = 0;
	public static int DifcuseBomb = 0;

	public static bool isTimeStart = false;

	public static bool isAdDisplayOnRestart= false;
	public static bool isAdDisplayOnMainMenu = false;

	public static int randomIncrement = 0;
	public static int moveToPosition = 0;

	public static int LevelNo = 0;

	public static bool _isCompanionActive = false;
	public static int[] randompos = new int[10];


	/// <summary>
	/// Fixed tables: timeArr has 15 entries and enemyArr has 16, so every index must stay within
	/// the length of the table being read.
	/// </summary>
	public static float[] timeArr = new float[]{ 300,300,300,300,300,300,300,300,300,300,240,300,400,400,400};
	public static int[] enemyArr = new int[]{ 2,3,4,4,5,5,6,7,9,6,3,3,3,3,3,3};

	/// <summary>
	/// randompos has a fixed size of 10, while sortPos starts empty and grows as items are added.
	/// </summary>
	public static System.Collections.Generic.List<int> sortPos = new System.Collections.Generic.List<int>();

	public static bool isLevelFail = false;
	public static bool isLevelComeplete = false;
	public static bool isAmmoOut = false;

	public static bool isLevelSelectionShown = false;
	public static bool isGameComplete = false;
	public static bool isGameOver = false;

	public static bool isTimeUp= false;

	public static bool isAmmoAddPanel = false;


	/// <summary>
	/// CurrentLevelNo starts at 1, while LevelNo starts at 0.
	/// </summary>
	public static int CurrentLevelNo = 1;

	public static bool ObjectiveShownComplte= false;

	public static int _CNumber = 0;






	//First account detail

	public static string GalvodexURLMoreApp_Android = "https://store.example/developer?id=studio-one";
	public static string GalvodexURLRate_Android = "https://store.example/apps/details?id=com.example.studioone.game";
	public static string GalvodexURLMoreApp_IOS = "https://apps.example/developer/studio-one";
	public static string GalvodexURLRate_IOS = "https://apps.example/app/studio-one-game";

	//Second account detail

	public static string TorterenURLMoreApp_Android = "https://store.example/developer?id=studio-two";
	public static string TorterenURLRate_Android = "https://store.example/apps/details?id=com.example.studiotwo.game";
	public static string TorterenURLMoreApp_IOS = "";
	public static string TorterenURLRate_IOS = "";

	//Third account detail

	public static string PrivelinURLMoreApp_Android = "https://store.example/developer?id=studio-three";
	public static string PrivelinURlRate_Android = "https://play.google.com/store/apps/details?id=&hl=en";
	public static string PrivelinURLMoreApp_IOS = "";
	public static string PrivelinURlRate_IOS = "";


	/// <summary>
	/// Logs, then sets the object's active state to val. A null obj throws at the log line before
	/// anything changes.
	/// </summary>
	public static void ShowHideObject(GameObject obj, bool val){
		Debug.Log ("Object: " + obj.name + " Valaue: " + val);
		if (val) {
			obj.SetActive (true);

		}else{
			obj.SetActive (false);
		}
	}


	/// <summary>
	/// Loads the scene by name through SceneManager, replacing the current scene.
	/// </summary>
	public static void LoadSceneName(string str){
		SceneManager.LoadScene (str);
	}
	public static void FadeIn(float t){
	}
	public static void FadeOut(float t){
	}
}
