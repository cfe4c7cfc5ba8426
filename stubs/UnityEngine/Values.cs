// Stand-in for Unity's plain values and sinks: vectors, colours, time, random numbers, logging,
// the screen and device, the Application calls and WWW.EscapeURL.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public override string ToString() { return "(" + x + ", " + y + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public sealed class ExecuteInEditModeAttribute : Attribute { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		/// <summary>The host's frame step.</summary>
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>Int range: max is excluded; reversed bounds give a value between them, as Unity does.</summary>
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			return min < max ? random.Next(min, max) : max + 1 + random.Next(min - max);
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Drops the message; Unity prints it to the console.
		/// </summary>
		public static void Log(object message) { }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed here; Unity reports the real screen width.
		/// </summary>
		public static int width { get { return 640; } }
		public static float dpi { get { return 326f; } }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in Device"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public enum SystemLanguage { English, Japanese }

	public static class Application
	{
		/// <summary>
		/// Always English here; Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static string persistentDataPath { get { return Engine.DataPath; } }

		public static void OpenURL(string url) { Engine.Record("url opened: " + url); }
		public static void Quit() { Engine.QuitRequested = true; }
		public static void LoadLevel(string name) { Engine.LoadScene(name); }

		/// <summary>No renderer here: the screenshot is a blank image written where Unity would put it.</summary>
		public static void CaptureScreenshot(string filename)
		{
			string path = System.IO.Path.Combine(persistentDataPath, filename);
			System.IO.File.WriteAllBytes(path, Texture2D.BlankPng);
			Engine.Record("screenshot: " + path);
		}
	}

	public class WWW
	{
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}
}
