/*
 * LWFObject subclass that also runs in the editor; Start does nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LWFPlayer : LWFObject
{
	public string				path;
	public bool					useAdditionalColor;

	void Start()
	{
	}
}
