// Stand-in for the LWF animation renderer's LWFObject component: nothing is drawn; it keeps the
// file it was given and the frame each movie was sent to.
using System.Collections.Generic;
using UnityEngine;

public class LWFObject : MonoBehaviour
{
	public string loadedPath;
	public Dictionary<string, string> movieFrames = new Dictionary<string, string>();

	public void Load(string path) { loadedPath = path; }

	public void GotoAndStopMovie(string instanceName, string label, bool execute) { movieFrames[instanceName] = label; }
	public void GotoAndStopMovie(string instanceName, int frame, bool execute) { movieFrames[instanceName] = frame.ToString(); }
	internal override void OnCloned() { base.OnCloned(); movieFrames = new Dictionary<string, string>(movieFrames); }
}
