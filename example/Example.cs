/*
 * Builds a level from code and keeps the objects Main reads in static fields: a road box, the
 * player car with ground and distance scripts, a following camera, HUD, score, ad and analytics
 * objects, and three traffic cars. Main turns each word of a console line into input for the
 * coming frame, moves the player car along its facing itself, then calls Engine.Frame. After the
 * frame it prints a status line, with Describe adding each traffic car's state. When a frame asks
 * for a level load, Build runs again on the emptied scene and refreshes every static field.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the Unity player's part: builds the level in code as its scene would hold it, then runs one
/// frame of 1/30 s for each line typed (words: C, BuggyCar, JeepCar, slow, left, right, air, over).
/// </summary>
public static class Example
{
	const float frameSeconds = 1f / 30f;
	/// <summary>
	/// Player speed in units per second, so at timeScale 1 one frame moves the car 20 × 1/30 ≈ 0.67
	/// units.
	/// </summary>
	const float carSpeed = 20f;
	static GameObject car;
	static GameObject camera;
	static UILabel hud;
	static UILabel gameOver;
	static BulletTime bulletTime;
	static RecordScore recordScore;
	static trafic[] traffic;

	/// <summary>
	/// Sets the parent before localPosition, so the position counts from the parent; a null parent
	/// leaves a root object placed in world space.
	/// </summary>
	public static GameObject Make(string name, Vector3 localPosition, GameObject parent = null)
	{
		GameObject item = new GameObject(name);
		item.transform.parent = parent == null ? null : parent.transform;
		item.transform.localPosition = localPosition;
		return item;
	}

	static GameObject MakeModel(GameObject trafficCar, string name)
	{
		GameObject model = Make(name, new Vector3(0, 0, 0), trafficCar);
		model.AddComponent<Renderer>();
		model.AddComponent<ColorRandom>();
		ElementsCar elements = model.AddComponent<ElementsCar>();
		elements.stopSignals = Make("Stop lights", new Vector3(0, 0.6f, -2), model);
		elements.turnSignalLeft = Make("Left signal", new Vector3(-1, 0.6f, 2), model);
		elements.turnSignalRight = Make("Right signal", new Vector3(1, 0.6f, 2), model);
		elements.turnSignalLeft.SetActive(false);
		elements.turnSignalRight.SetActive(false);
		elements.collider = Make("Collider", new Vector3(0, 0.5f, 0), model);
		elements.collider.tag = "Car";
		// A 2 × 1 × 4 box centred 0.5 up spans heights 0 to 1, the same shape as the player car's
		// box.
		elements.collider.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
		return model;
	}

	/// <summary>
	/// The camera is a root object, while both switch views are children of the car, so the views
	/// move and turn with it.
	/// </summary>
	public static BuggyCam MakeCamera(GameObject car)
	{
		BuggyCam buggyCam = Make("Camera", new Vector3(2, 1.5f, -5)).AddComponent<BuggyCam>();
		buggyCam.target = car.transform;
		buggyCam.skin = new GUISkin();
		buggyCam.cameraSwitchView = new[] { Make("Hood view", new Vector3(0, 1.2f, 1), car).transform, Make("Side view", new Vector3(8, 2, 0), car).transform };
		// Yaw −90 points the side view from x = 8 back toward the car, and pitch 10 tilts it down.
		buggyCam.cameraSwitchView[1].localRotation = Quaternion.Euler(10, -90, 0);
		return buggyCam;
	}

	public static trafic MakeTraffic(string name, float x, float z, float speed, GameObject props)
	{
		GameObject trafficCar = Make(name, new Vector3(x, 0, z));
		trafic script = trafficCar.AddComponent<trafic>();
		script.speedmin = speed;
		script.speedmax = speed;
		script.distanceforward = 150;
		script.distanceback = 20;
		script.currentProps = props;
		script.multipleCars = true;
		script.raycastHeight = 0.5f;
		script.carprefab = new[] { MakeModel(trafficCar, "Sedan"), MakeModel(trafficCar, "Truck") };
		script.wheels = new[] { Make("Wheel", new Vector3(-1, 0.3f, 1.3f), trafficCar), Make("Wheel", new Vector3(1, 0.3f, -1.3f), trafficCar) };
		return script;
	}

	static void Build()
	{
		Engine.Clear();
		// The road box is 1 high and centred at y −0.5, so its top is y 0 and it runs from z −500
		// to 1500.
		Make("Road", new Vector3(0, -0.5f, 500)).AddComponent<BoxCollider>().size = new Vector3(40, 1, 2000);
		car = Make("Car", new Vector3(2, 0.5f, 0));
		car.tag = "Player";
		car.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
		car.AddComponent<Drivetrain>();
		car.AddComponent<Distance>();
		GameObject props = Make("Props", new Vector3(0, 0, 0));
		props.AddComponent<CurrentProps>().car = car;
		camera = MakeCamera(car).gameObject;
		GameObject hudObject = Make("HUD", new Vector3(0, 0, 0));
		hud = hudObject.AddComponent<UILabel>();
		hudObject.AddComponent<DistanceGUI>();
		Make("Ads", new Vector3(0, 0, 0)).AddComponent<AdsDisable>();
		Make("Analytics", new Vector3(0, 0, 0)).AddComponent<GoogleAnalyticsStart>();
		recordScore = Make("Record", new Vector3(0, 0, 0)).AddComponent<RecordScore>();
		bulletTime = Make("Bullet time", new Vector3(0, 0, 0)).AddComponent<BulletTime>();
		// Adding the component already ran its OnEnable, so disabling it at once keeps normal time
		// until a slow word.
		bulletTime.enabled = false;
		gameOver = null;
		trafic turning = MakeTraffic("Traffic turning", 2, 90, 12, props);
		turning.canTurnLeft = true;
		turning.turnLeftX = -2;
		turning.probability = 1;
		// The slow and braking cars share lane x −2, with the 14-speed car 10 behind the 8-speed
		// one; array order sets print order.
		traffic = new[] { MakeTraffic("Traffic slow", -2, 40, 8, props), MakeTraffic("Traffic braking", -2, 30, 14, props), turning };
	}

	static string Describe(trafic script)
	{
		GameObject model = script.carprefab.First(item => item.activeSelf);
		ElementsCar elements = model.GetComponent<ElementsCar>();
		return string.Format(" | {0}: z {1:F1} x {2:F2} stop {3} left {4} right {5} {6}", script.gameObject.name, script.transform.position.z, script.transform.position.x,
			elements.stopSignals.activeSelf ? "on" : "off", elements.turnSignalLeft.activeSelf ? "on" : "off", elements.turnSignalRight.activeSelf ? "on" : "off", model.GetComponent<Renderer>().material.color);
	}

	public static void Main()
	{
		Build();
		string line;
		for (int frame = 1; (line = Console.ReadLine()) != null; frame++)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			foreach (string word in words)
			{
				// A key or click set here lasts one frame, because Engine.Frame clears both at its
				// end; each left or right word turns 5 degrees, so "left left" turns 10.
				if (word == "C") Input.pressed.Add(KeyCode.C);
				else if (word == "BuggyCar" || word == "JeepCar") GUI.clicked = word;
				else if (word == "slow") bulletTime.enabled = !bulletTime.enabled;
				else if (word == "left" || word == "right") car.transform.Rotate(0, word == "left" ? -5 : 5, 0);
				else if (word == "over")
				{
					recordScore.setRecord = true;
					GameObject label = Make("Game over", new Vector3(0, 0, 0));
					gameOver = label.AddComponent<UILabel>();
					label.AddComponent<GameOverResult>();
					Make("Ads", new Vector3(0, 0, 0)).AddComponent<AdsEnable>();
				}
			}
			// Scaled by timeScale by hand because Time.deltaTime is set only inside the next
			// Engine.Frame; at timeScale 0.2 a frame moves 20 × 1/30 × 0.2 ≈ 0.13.
			Vector3 position = car.transform.position + car.transform.forward * (carSpeed * frameSeconds * Time.timeScale);
			// Height 0.5 rests the car box on the road, while 3 puts its centre beyond
			// Drivetrain's ground reach of 1.
			position.y = words.Contains("air") ? 3 : 0.5f;
			car.transform.position = position;
			Engine.Frame(frameSeconds);
			if (frame == 1) Console.WriteLine("GUI: " + string.Join(" | ", GUI.texts));
			Console.WriteLine("frame {0}: car {1} distance {2:F2} HUD '{3}' camera {4} timeScale {5} level {6}{7}{8}", frame, car.transform.position, (float)Distance.distance, hud.text,
				camera.transform.position, Time.timeScale, Application.loadedLevel, gameOver == null ? "" : " result '" + gameOver.text + "'", string.Concat(traffic.Select(Describe)));
			// Rebuilds after printing; Application.loadedLevel survives Engine.Clear, so the next
			// line still shows the requested index.
			if (Application.loading) Build();
		}
	}
}
