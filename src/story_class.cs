/*
 * Serializable story asset: each sheet is a chapter, each Param one line with its speaker, script
 * text, scene setup, sounds and up to three choices.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Story chapters, one sheet per chapter ("cId_storyId", "1_21a", "1_21b"), one Param per line.
/// </summary>
public class story_class : ScriptableObject
{
	public List<Sheet> sheets = new List<Sheet> ();

	/// <summary>
	/// This is the same attribute as [Serializable]; it lets Unity store these classes inside the
	/// asset.
	/// </summary>
	[System.SerializableAttribute]
	public class Sheet
	{
		public string name = string.Empty;
		public List<Param> list = new List<Param> ();
	}

	[System.SerializableAttribute]
	public class Param
	{
		public string name;
		public string status;
		public string script;
		public int script_format;
		public string background;
		public float zoom_1;
		public float zoom_2;
		public string character_1;
		public string character_2;
		public string extra;
		public int effect;
		public string bgm;
		public string se;
		public string select_1_script;
		public string select_2_script;
		public string select_3_script;
		public string still;
		/// <summary>
		/// Each love value pairs with the choice of the same number; for example, select_2_love
		/// goes with select_2_script.
		/// </summary>
		public int select_1_love;
		public int select_2_love;
		public int select_3_love;
	}
}
