// Stand-in for the SocialConnector plug-in (the system share sheet): the share is recorded.
using UnityEngine;

namespace SocialConnector
{
	public class SocialConnector
	{
		public static void Share(string text, string url, string textureUrl)
		{
			Engine.Record("share: " + text + (textureUrl == string.Empty ? "" : " [image " + textureUrl + "]"));
		}
	}
}
