/*
 * Drives the game scripts frame by frame through Engine.Frame, building scenes with Example's
 * helpers. The tests check camera placement, time scale, distance counting, HUD and result text,
 * the saved record, service output, and traffic driving, braking and lane changes. Each test
 * starts with an emptied scene, timeScale 1 and a fresh console capture. Static values such as
 * Distance.distance, saved prefs and the loaded level carry over, so tests set what they read and
 * run one at a time.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests
{
	/// <summary>
	/// Catches console lines, such as the leaderboard's submit line that the record test counts.
	/// </summary>
	StringWriter output = new StringWriter();

	/// <summary>
	/// xUnit builds a new instance for each test, so this reset runs before every one.
	/// </summary>
	public ScriptTests()
	{
		Engine.Clear();
		Time.timeScale = 1;
		Console.SetOut(output);
	}

	static void Run(int frames)
	{
		for (int i = 0; i < frames; i++) Engine.Frame(1f / 30f);
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " expected, got " + actual);
	}

	/// <summary>
	/// The downward ray starts inside the car's own box, which it skips, and meets the road top 0.5
	/// below, within the ground reach of 1.
	/// </summary>
	static GameObject MakeCar()
	{
		Example.Make("Road", new Vector3(0, -0.5f, 0)).AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
		GameObject car = Example.Make("Car", new Vector3(0, 0.5f, 0));
		car.AddComponent<BoxCollider>();
		car.AddComponent<Drivetrain>();
		car.AddComponent<Distance>();
		return car;
	}

	/// <summary>
	/// The player here is a bare object whose position alone matters.
	/// </summary>
	static GameObject MakeProps(Vector3 playerPosition)
	{
		GameObject props = Example.Make("Props", new Vector3(0, 0, 0));
		props.AddComponent<CurrentProps>().car = Example.Make("Car", playerPosition);
		return props;
	}

	/// <summary>
	/// Single also fails the test unless exactly one body is active.
	/// </summary>
	static GameObject ActiveModel(trafic car)
	{
		return car.carprefab.Single(model => model.activeSelf);
	}

	[Fact]
	public void BuggyCamFollowsBehindAndAboveTurnedTarget()
	{
		GameObject target = Example.Make("Car", new Vector3(3, 0, 4));
		target.transform.Rotate(0, 90, 0);
		BuggyCam camera = Example.MakeCamera(target);
		Run(120);
		// Turned 90 degrees, the target faces +x, so "behind" lies at smaller x; 120 frames (4 s)
		// let the smoothing settle.
		Near(new Vector3(3 - camera.distance, 1, 4), camera.transform.position);
		Near(Vector3.right, camera.transform.forward);
	}

	[Fact]
	public void BuggyCamKeyCStepsThroughFixedViewsAndBackToFollowing()
	{
		GameObject target = Example.Make("Car", new Vector3(0, 0, 0));
		BuggyCam camera = Example.MakeCamera(target);
		// One frame first, so Start has run before any key.
		Run(1);
		foreach (Transform view in camera.cameraSwitchView)
		{
			Input.pressed.Add(KeyCode.C);
			Run(1);
			Near(view.position, camera.transform.position);
			Near(view.forward, camera.transform.forward);
		}
		Input.pressed.Add(KeyCode.C);
		Run(60);
		Near(new Vector3(0, 1, -camera.distance), camera.transform.position);
	}

	[Fact]
	public void BuggyCamButtonsLoadTheirLevels()
	{
		Example.MakeCamera(Example.Make("Car", new Vector3(0, 0, 0)));
		GUI.clicked = "JeepCar";
		Run(1);
		Assert.Equal(1, Application.loadedLevel);
		GUI.clicked = "BuggyCar";
		Run(1);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void BulletTimeSlowsTimeWhileEnabled()
	{
		// No frame is needed, because this engine runs OnEnable inside AddComponent and OnDisable
		// from the enabled setter.
		BulletTime bulletTime = Example.Make("Bullet time", new Vector3(0, 0, 0)).AddComponent<BulletTime>();
		Assert.Equal(0.2f, Time.timeScale);
		bulletTime.enabled = false;
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void DistanceAddsGroundTravelAndSkipsAirTravel()
	{
		GameObject car = MakeCar();
		Run(1);
		car.transform.position += new Vector3(0, 0, 0.6f);
		Run(1);
		// After the first 0.6 step nothing is counted yet, but after the second the whole 1.2 is.
		Assert.Equal(0f, (float)Distance.distance);
		car.transform.position += new Vector3(0, 0, 0.6f);
		Run(1);
		Assert.Equal(1.2f, (float)Distance.distance, 3);
		car.transform.position += new Vector3(0, 5, 10);
		Run(1);
		car.transform.position += new Vector3(0, -5, 0);
		Run(1);
		car.transform.position += new Vector3(0, 0, 1.5f);
		Run(1);
		// At y 5.5 the downward ray can't reach the road within 1, so the 10 units moved in the
		// air add nothing: 1.2 + 1.5 = 2.7.
		Assert.Equal(2.7f, (float)Distance.distance, 3);
	}

	[Fact]
	public void DistanceGUIShowsTensAndNeverGoesDown()
	{
		GameObject hud = Example.Make("HUD", new Vector3(0, 0, 0));
		UILabel label = hud.AddComponent<UILabel>();
		hud.AddComponent<DistanceGUI>();
		Distance.distance = 57.9f;
		Run(1);
		// 57.9 shows as 50, whole tens rounded down, and a later 43 leaves it at 50.
		Assert.Equal("50", label.text);
		Distance.distance = 43f;
		Run(1);
		Assert.Equal("50", label.text);
	}

	[Fact]
	public void GameOverResultShowsWholeUnitsInTheSystemLanguage()
	{
		Distance.distance = 123.9f;
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try
		{
			foreach (string name in new[] { "en-US", "ru-RU" })
			{
				CultureInfo.CurrentUICulture = new CultureInfo(name);
				GameObject result = Example.Make("Result", new Vector3(0, 0, 0));
				result.AddComponent<UILabel>();
				result.AddComponent<GameOverResult>();
				Run(1);
				// 123.9 shows as 123; the language follows the current UI culture, which finally
				// restores for later tests.
				Assert.Equal(name == "en-US" ? "Result: 123" : "Результат: 123", result.GetComponent<UILabel>().text);
			}
		}
		finally
		{
			CultureInfo.CurrentUICulture = culture;
		}
	}

	[Fact]
	public void RecordScoreSavesAndSubmitsOnlyAHigherDistance()
	{
		ObscuredPrefs.SetInt("deserttrafficracer_record2", 100);
		RecordScore record = Example.Make("Record", new Vector3(0, 0, 0)).AddComponent<RecordScore>();
		foreach (float distance in new[] { 150.5f, 120f, 150.9f })
		{
			Distance.distance = distance;
			record.setRecord = true;
			Run(1);
		}
		// With 100 stored, 150.5 saves 150, 120 is lower, and 150.9 gives 150 again, which is not
		// higher, so there is one submit.
		Assert.Equal(150, ObscuredPrefs.GetInt("deserttrafficracer_record2"));
		Assert.Equal(1, output.ToString().Split('\n').Count(line => line.Contains("submitted")));
	}

	[Fact]
	public void AnalyticsStartsAndAdsShowAndHide()
	{
		Example.Make("Analytics", new Vector3(0, 0, 0)).AddComponent<GoogleAnalyticsStart>();
		Example.Make("Ads on", new Vector3(0, 0, 0)).AddComponent<AdsEnable>();
		Example.Make("Ads off", new Vector3(0, 0, 0)).AddComponent<AdsDisable>();
		Run(1);
		Assert.Contains("tracking started", output.ToString());
		Assert.Contains("advertisement shown", output.ToString());
		Assert.Contains("advertisement hidden", output.ToString());
	}

	[Fact]
	public void TraficDrivesAtItsSpeedAndRespawnsAroundThePlayer()
	{
		GameObject props = MakeProps(new Vector3(0, 0.5f, 0));
		trafic driving = Example.MakeTraffic("Driving", -2, 50, 12, props);
		trafic behind = Example.MakeTraffic("Behind", 6, -100, 12, props);
		trafic ahead = Example.MakeTraffic("Ahead", 10, 300, 12, props);
		// After 60 frames to settle, 30 frames make 1 s, so speed 12 should move the driving car
		// 12.
		Run(60);
		float z = driving.transform.position.z;
		Run(30);
		Assert.Equal(12f, driving.transform.position.z - z, 1);
		// Left 100 behind the player, the behind car is expected 150 to 200 ahead, the far car
		// near the player, and a colour other than white marks a repaint.
		Assert.InRange(behind.transform.position.z, 150f, 200f);
		Assert.InRange(ahead.transform.position.z, -20f, 10f);
		foreach (trafic car in new[] { behind, ahead })
			Assert.NotEqual(Color.white, ActiveModel(car).GetComponent<Renderer>().material.color);
	}

	[Fact]
	public void TraficBrakesForACarAheadAndSpeedsUpWhenClear()
	{
		GameObject props = MakeProps(new Vector3(0, 0.5f, -20));
		trafic stopped = Example.MakeTraffic("Stopped", 2, 8, 0, props);
		trafic braking = Example.MakeTraffic("Braking", 2, 0, 10, props);
		// Read as speed 10 scaled by (gap − 1)/10 = 0.35 for one frame's 1/30 s, the expected z is
		// about 0.117.
		Run(2);
		// Its ray starts 1.5 ahead of it, the stopped car's box 2 behind that one's centre: a gap of 4.5.
		Assert.Equal((4.5f - 1) / 10 * 10 / 30, braking.transform.position.z, 3);
		Assert.True(ActiveModel(braking).GetComponent<ElementsCar>().stopSignals.activeSelf);
		// Deactivating the stopped car takes its box out of every raycast, so after 60 frames the
		// braking car moves its full 10/30 a frame with its stop lights off.
		stopped.gameObject.SetActive(false);
		Run(60);
		float z = braking.transform.position.z;
		Run(1);
		Assert.Equal(10f / 30, braking.transform.position.z - z, 3);
		Assert.False(ActiveModel(braking).GetComponent<ElementsCar>().stopSignals.activeSelf);
	}

	[Fact]
	public void TraficChangesLaneAfterSignallingAndCancelsWhenTheLaneIsTaken()
	{
		GameObject props = MakeProps(new Vector3(2, 0.5f, -50));
		trafic free = Example.MakeTraffic("Free", 2, 0, 12, props);
		trafic blocked = Example.MakeTraffic("Blocked", 2, 60, 12, props);
		// The blocker sits in the target lane 25 ahead of the blocked car.
		GameObject blocker = Example.Make("Blocker", new Vector3(-2, 0.5f, 85));
		blocker.tag = "Car";
		blocker.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
		foreach (trafic car in new[] { free, blocked })
		{
			car.canTurnLeft = true;
			car.turnLeftX = -2;
			car.probability = 1;
		}
		bool[] signal = new bool[50];
		for (int i = 0; i < signal.Length; i++)
		{
			Run(1);
			signal[i] = ActiveModel(free).GetComponent<ElementsCar>().turnSignalLeft.activeSelf;
		}
		// Over 50 frames the signal is seen both on and off while x stays 2, so the car signals
		// before it moves.
		Assert.Contains(true, signal);
		Assert.Contains(false, signal);
		Assert.Equal(2f, free.transform.position.x);
		Run(200);
		Assert.Equal(-2f, free.transform.position.x, 1);
		// After 200 more frames the free car is in lane −2 and the blocked one is still in lane 2,
		// and neither signal stays on.
		Assert.Equal(2f, blocked.transform.position.x, 2);
		foreach (trafic car in new[] { free, blocked })
			Assert.False(ActiveModel(car).GetComponent<ElementsCar>().turnSignalLeft.activeSelf);
	}
}
