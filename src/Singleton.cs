/*
 * Holds game-wide state in static fields and offers static helpers for scoring, time stamps,
 * sprite loading and number formatting. Per-character values live in PlayerPrefs under keys
 * prefixed by cId, so cId must be set before any scoring or time call. The per-second score is
 * rebuilt by summing twelve upgrade lines and scaling the sum by a costume multiplier, and the tap
 * score comes from the same costume sheet. Time helpers store DateTime.Now as text and later parse
 * it back to measure elapsed seconds or a change of day.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Singleton : MonoBehaviour
{
	public static float localStageWidth = 480f;
	public static float localStageHeight = 320f;
	public static int cId = 1;
	public static bool storySubBool = false; 
	public static int storyCharacterInt = 1;
	public static int storyIdInt = 0;
	public static int storyModeInt = 0;
	public static int storyResultInt = 0;
	public static int storyEdInt = 0;

	//score
	public static double secScoreFloat = 0;
	public static ulong tapScoreFloat = 0;
	public static ulong totalScoreFloat = 0;
	public static ulong totalDistanceFloat = 0;
	public static ulong allScoreFloat = 0;
	public static ulong maxScoreFloat = 0;
	public static float totalTapScoreFloat = 0;
	public static float totalTapFloat = 0;
	public static float totalTiredFloat = 0;
	public static float totalMassageFloat = 0;
	public static float totalAutoMassageFloat = 0;
	public static ulong deleteScoreFloat = 0;
	public static int tiredCountInt = 0;
	public static bool tiredBool = false;
	public static bool tiredStopBool = false;
	public static bool tiredIndexBool = false;
	public static bool countStopBool = false;
	public static int tiredCounterInt = 0;
	public static int tiredPenaltyInt = 0;
	public static bool newStageBool = false;
	public static bool runBool = false;
	public static int feverCountInt = 0;
	public static bool feverRunBool = false;
	public static float feverBonusFloat = 1;
	public static int interAdInt = 0;
	/// <summary>
	/// Index 0 is zero, so story n reads storyPrice[n] for stories 1 to 18; the largest values
	/// exceed the uint range and need ulong.
	/// </summary>
	public static ulong[] storyPrice = {
		0,
		100,//1
		500,//2
		2000,//3
		6000,//4
		12000,//5
		27500,//6
		55000,//7
		125000,//8
		250000,//9
		900000,//10
		1800000,//11
		70000000,//12
		140000000,//13
		2250000000,//14
		4500000000,//15
		20000000000,//16
		40000000000,//17
		80000000000,//18

	};
	public static int failureStoryInt = 0;


	void Start ()
	{
	}

	void Update ()
	{
	}

	public static float getDisplayDpiSize ()
	{
		float displayDpiFloat;
		if (Screen.width == 320) {
			// Converts the width to 163-dpi points and divides by 320, e.g. 640 pixels at 326 dpi
			// gives 320 points and a factor of 1.
			displayDpiFloat = (Screen.width / (Screen.dpi / 163f)) / 320f;
		} else {
			displayDpiFloat = (Screen.width / (Screen.dpi / 163f)) / 320f;
		}
		return displayDpiFloat;
	}

	public static string getLanguageFunction ()
	{
		string returnString;
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			returnString = "ja";
		} else {
			returnString = "en";
		}
		return returnString;
	}

	public static void setSecScoreFloatFunction ()
	{
		secScoreFloat = 0;
		// The twelve lines match the twelve entries of powerDouble in getSecScoreFloat.
		for (int i = 0; i < 12; i++) {
			secScoreFloat += getSecScoreFloat (i);
		}
		costume_class score_sheets = Resources.Load ("ExcelData/costume", typeof(costume_class)) as costume_class;
		// Requires a sheet named costume_ plus cId; if none exists, Find returns null and reading
		// .list throws.
		List<costume_class.Param> score_param = score_sheets.sheets.Find (sheet => sheet.name.Equals ("costume_" + cId)).list;
		// The stored bought value indexes the row whose up value scales the summed rate; an unset
		// key reads 0 and uses the first row.
		secScoreFloat *= score_param [PlayerPrefs.GetInt (cId + "_costume_bought")].up;
	}

	public static double getSecScoreFloat (int index)
	{
		double[] powerDouble = { 0.1f, 0.5f, 2.0f, 10.0f, 40.0f, 100.0f, 400.0f, 6400.0f, 98000.0f, 1000000.0f, 10000000.0f, 300000000.0f };
		int itemMultiInt = 1;
		// The highest owned item wins: item2 gives 200, otherwise item1 gives 20, otherwise item0
		// gives 2, and with none the multiplier is 1.
		if (PlayerPrefs.GetInt (cId + "_option1_" + index + "_item2_int") == 1) {
			itemMultiInt = 200;
		} else if (PlayerPrefs.GetInt (cId + "_option1_" + index + "_item1_int") == 1) {
			itemMultiInt = 20;
		} else if (PlayerPrefs.GetInt (cId + "_option1_" + index + "_item0_int") == 1) {
			itemMultiInt = 2;
		}
		// Example: index 2 at level 5 with item1 gives 2.0 × 5 × 20 = 200. An unset level reads 0,
		// so that line adds nothing.
		return powerDouble [index] * PlayerPrefs.GetInt (cId + "_option1_" + index + "_level_int") * itemMultiInt;
	}

	public static void setTapScoreFloatFunction ()
	{
		costume_class score_sheets = Resources.Load ("ExcelData/costume", typeof(costume_class)) as costume_class;
		List<costume_class.Param> score_param = score_sheets.sheets.Find (sheet => sheet.name.Equals ("costume_" + cId)).list;
		// The tap score is replaced, not added to, by the row's tap_add, truncated to ulong.
		tapScoreFloat = (ulong)score_param [PlayerPrefs.GetInt (cId + "_costume_bought")].tap_add;
	}

	public static Sprite ReadSprite (string path, int width, int height)
	{
		TextAsset data = Resources.Load (path) as TextAsset;
		Texture2D texture = new Texture2D (1, 1, TextureFormat.RGBA32, false);
		// LoadImage resizes the 1x1 placeholder to the decoded image, so the sprite rect below
		// covers the real size.
		texture.LoadImage (data.bytes);
		// A pivot of Vector2.zero puts the sprite's origin at its bottom-left corner.
		Sprite sprite = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), Vector2.zero);
		return sprite;
	}

	public static Sprite GetSprite (string fileName, string spriteName)
	{
		Sprite[] sprites = Resources.LoadAll<Sprite> (fileName);
		// Returns null when no sprite in the file has that name.
		return System.Array.Find<Sprite> (sprites, (sprite) => sprite.name.Equals (spriteName));
	}

	public static string getStatusString ()
	{
		// Builds nine lines in a fixed order; the ulong totals are cast to float before being
		// formatted with thousands separators.
		return 
		string.Format ("{0:#,0}", (float)allScoreFloat) + "\n" + 
		string.Format ("{0:#,0}", (float)maxScoreFloat) + "\n" + 
		PlayerPrefs.GetString (cId + "_start_date") + "\n" + 
		string.Format ("{0:#,0}", totalTapScoreFloat) + "\n" + 
		string.Format ("{0:#,0}", totalTapFloat) + "\n" + 
		string.Format ("{0:#,0}", totalTiredFloat) + "\n" + 
		string.Format ("{0:#,0}", totalMassageFloat) + "\n" + 
		string.Format ("{0:#,0}", totalAutoMassageFloat) + "\n" + 
		string.Format ("{0:#,0}", (float)deleteScoreFloat);
	}

	public static void setTimeFunction (string prefsName)
	{
		// The time is stored as culture-formatted text, which getTimeFunction and
		// getNewDateFunction parse back with DateTime.Parse.
		PlayerPrefs.SetString (prefsName, DateTime.Now.ToString ());
		PlayerPrefs.Save ();
	}

	public static int getTimeFunction (string prefsName)
	{
		int difference;
		// With no stored time, the elapsed seconds count as zero.
		if (PlayerPrefs.GetString (prefsName) != string.Empty) {
			difference = (int)(DateTime.Now - DateTime.Parse (PlayerPrefs.GetString (prefsName))).TotalSeconds;
			// A negative gap means the stored time is ahead of the clock. The gap is clamped to 0,
			// and for the fever key the stamp is reset to now so later calls count from the
			// current time.
			if (difference < 0) {
				if (prefsName == cId + "_FeverTimeString") {
					setTimeFunction (cId + "_FeverTimeString");
				}
				difference = 0;
			}
		} else {
			difference = 0;
		}
		return difference;
	}

	public static bool getNewDateFunction (string str)
	{
		bool returnBool = false;
		if (PlayerPrefs.GetString (str) != string.Empty) {
			DateTime now = DateTime.Today;
			DateTime thatDay = DateTime.Parse (PlayerPrefs.GetString (str));
			// Compares with today's midnight: a stamp from yesterday at 23:00 returns true, while
			// one from today at 08:00 returns false.
			if (thatDay < now) {
				returnBool = true;
			}
			return returnBool;    
		} else {
			// A missing stamp is treated as a new day.
			return true;
		}
	}

	public static void setNotificationsFunction (int sec, string str)
	{
		AndroidJavaObject jc = new AndroidJavaObject ("com.zeljkosassets.notifications.Notifier");
		// The arguments go in this order: the message text, two empty strings, then sec.
		jc.CallStatic ("sendNotification", new object[] {
			str,
			string.Empty,
			string.Empty,
			sec
		});
	}

	public static void deleteNotificationsFunction ()
	{
	}

	public static string getAppStoreString ()
	{
		return "https://play.google.com/store/apps/details?id=jp.welverio.pq";
	}

	/// <summary>
	/// Keeps only the largest 10^4 unit and truncates the rest, e.g. 123456789 gives 1億.
	/// ulong.MaxValue needs unit index 4, well inside unitList.
	/// </summary>
	public static string toKansuji (ulong number)
	{
		if (number == 0) {
			return "0";
		}
		// Values below 10000 have no unit and print in full.
		if (number < 10000) {
			return number.ToString ();
		}

		string[] unitList = new string[] { "", "万", "億", "兆", "京", "垓", "秭", "穰", "溝", "澗", "正" };
		ulong value = number;
		ulong digit = 1;
		ulong unitIndex = 0;

		// Each pass moves up one 10^4 unit; e.g. 5000000 ends with value 500, unitIndex 1 and
		// digit 10000, which gives 500万.
		while (value / 10000 >= 1) {
			value /= 10000;
			unitIndex++;
			digit *= 10000;
		}

		return (number / digit) + unitList [unitIndex];
	}

	public static void runPopupAdFunction ()
	{
	}

	/// <summary>
	/// One comma-separated list of file names per story; id is zero-based, so story n uses id n-1.
	/// </summary>
	public static string getStillStringFunction (int id)
	{
		string[] returnSpriteString = {
			"1-l-u.png,1-r-d.png",
			"2-l-u.png,2-r-d.png",
			"3-l-u.png,3-r-d.png",

			"4-l-d.png,4-r-u.png",
			"5-l-d.png,5-r-u.png",
			"6-l-d.png,6-r-u.png",
			"7-l-d.png,7-r-u.png",
			"8-l-d.png,8-r-u.png",
			"9-l-d.png,9-r-u.png",
			"10-l-d.png,10-r-u.png",
			"11-l-d.png,11-r-u.png",
			"12-l-d.png,12-r-u.png",

			"13-l-u.png,13-r-d.png",
			"14-l-u.png,14-r-d.png",

			"15-l-d.png,15-r-u.png,15-ex-u.png",
			"16-l-d.png,16-r-u.png",
			"17-l-d.png,17-r-u.png",
			"18-l-d.png,18-r-u.png"
		};
		// Valid ids run from 0 to 17; story 15 is the only entry with three files.
		return returnSpriteString [id];
	}
}
