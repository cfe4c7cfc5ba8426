// Stand-in for the UnityTweetSharer plug-in (posting to Twitter): the tweet is recorded and
// answers Done on the next frame, as if the user sent it.
using System;
using UnityEngine;

namespace UnityTweetSharer
{
	public enum TweetResult { Done }

	public class TweetSharer
	{
		static readonly TweetSharer instance = new TweetSharer();
		public static TweetSharer Instance { get { return instance; } }

		public void Tweet(string text, Action<TweetResult> callback, string url, string imagePath)
		{
			Engine.Record("tweet: " + text + (imagePath == string.Empty ? "" : " [image " + imagePath + "]"));
			Engine.Later(() => callback(TweetResult.Done));
		}
	}
}
