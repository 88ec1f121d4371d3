// Stand-ins for the game's plug-ins and services, written from what the scripts call, not their makers' code:
// NGUI's text label, Anti-Cheat Toolkit's obscured types and prefs, the Google Play leaderboard,
// Google Analytics and the PS3 ad display. The services only write a line saying what they were told.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class GooglePlayManager
{
	public static GooglePlayManager instance = new GooglePlayManager();
	public void submitScoreById(string leaderboardId, long score) { Console.WriteLine("Google Play: score " + score + " submitted to leaderboard " + leaderboardId); }
}

public class AndroidGoogleAnalytics
{
	public static AndroidGoogleAnalytics instance = new AndroidGoogleAnalytics();
	public void StartTracking() { Console.WriteLine("Google Analytics: tracking started"); }
}

namespace Device
{
	public static class Display
	{
		public static void Initialize() { }
		public static class Advertisement
		{
			public static void Show() { Console.WriteLine("Ad display: advertisement shown"); }
			public static void Hide() { Console.WriteLine("Ad display: advertisement hidden"); }
		}
	}
}

// The scripts import this namespace but use none of its detectors; a namespace needs a type to cross assemblies.
namespace CodeStage.AntiCheat.Detectors
{
	internal class Unused
	{
	}
}

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredFloat
	{
		float value;
		public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat { value = value }; }
		public static implicit operator float(ObscuredFloat obscured) { return obscured.value; }
	}

	public struct ObscuredInt
	{
		int value;
		public static implicit operator ObscuredInt(int value) { return new ObscuredInt { value = value }; }
		public static implicit operator int(ObscuredInt obscured) { return obscured.value; }
	}

	public static class ObscuredPrefs
	{
		static Dictionary<string, int> saved = new Dictionary<string, int>();
		public static int GetInt(string key) { int value; return saved.TryGetValue(key, out value) ? value : 0; }
		public static void SetInt(string key, int value) { saved[key] = value; }
	}
}
