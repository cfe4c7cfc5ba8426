using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Outfit sheets ("costume_" + cId), one Param per outfit; row 0 is the free outfit.
/// </summary>
public class costume_class : ScriptableObject
{
	public List<Sheet> sheets = new List<Sheet> ();

	[System.SerializableAttribute]
	public class Sheet
	{
		public string name = string.Empty;
		public List<Param> list = new List<Param> ();
	}

	[System.SerializableAttribute]
	public class Param
	{
		public int id;
		public string name_ja;
		public string name_en;
		public int tap;
		public double heart;
		public double tap_add;
		public double up;
	}
}
