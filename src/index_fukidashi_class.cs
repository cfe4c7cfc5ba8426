using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Speech-bubble lines for the home screen ("fukidashi_" + cId).
/// </summary>
public class index_fukidashi_class : ScriptableObject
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
		public string script_ja;
	}
}
