/*
 * Drives one traffic car along local z at a random cruising speed and keeps it within a window
 * around the player's car by respawning it at the far end when it drifts too far back or ahead. In
 * order, each Update sets brake lamps, may roll once per pass for a lane change, moves the car,
 * recycles it if out of range, brakes on two forward rays that hit tagged cars, and steers x
 * toward a side lane or back to its own. The signal objects and collider come from the active
 * body's ElementsCar, read in Start and on every recycle.
 */
using UnityEngine;

public class trafic : MonoBehaviour {
	/// <summary>
	/// Forward position is kept as a field and written to the transform each frame, with local y
	/// forced to 0.
	/// </summary>
	private float z;
	public float speedmin;
	public float speedmax;
	public float distanceforward;
	public float distanceback;
	private float speed;
	/// <summary>
	/// Actual speed after braking and acceleration; it starts at 0, so a new car accelerates up to
	/// speed.
	/// </summary>
	private float currentspeed;
	private int currentcar;
	private GameObject player;
	public GameObject currentProps;
	private bool left;
	private bool right;
	public bool reverse;
	public bool multipleCars;
	public GameObject[] wheels;
	public GameObject[] carprefab;
	private ColorRandom script;
	private float x;
	private float xDefault;
	public float turnLeftX;
	public float turnRightX;
	public bool canTurnLeft;
	public bool canTurnRight;

	[Tooltip("Distanse for adjacnce lane")]
	public float distanceForAdjanceLane = 300f;
	[Tooltip("Probability of adjacnce lane")]
	public int probability = 30;
	public bool turnLeft;
	public bool turnRight;
	public int delaySecondsAdjanceLane = 2;
	public float raycastHeight = 2f;
	public float raycastLength = 20f;
	private GameObject turnSignalLeft;
	private GameObject turnSignalRight;
	private GameObject stopSignals;
	/// <summary>
	/// Time since a lane change was requested, shared by both directions and reset only on recycle.
	/// </summary>
	private float seconds;
	private bool turnSignalsLeftOn;
	private bool turnSignalsRightOn;
	/// <summary>
	/// Once set, no further lane-change roll happens until the car is recycled.
	/// </summary>
	private bool isAdjanceLane;
	private bool isBraking;
	/// <summary>
	/// Limits the chance roll to once per pass; setting it true in the inspector stops rolls until
	/// the first recycle.
	/// </summary>
	public bool isCheckRandom;
	/// <summary>
	/// Set when the target lane was found occupied; Update then eases x back to xDefault.
	/// </summary>
	private bool isCancellChangeLane;
	private Collider currentCar;
	private GameObject collider;

	void Start () 
	{
		// The starting local position is cached because Update rebuilds localPosition from z and x
		// every frame; currentProps must carry a CurrentProps component whose car is the player.
		z = transform.localPosition.z;	
		xDefault = transform.localPosition.x;
		x = xDefault;
		speed = Random.Range (speedmin, speedmax);
		CurrentProps curprops = currentProps.GetComponent<CurrentProps>();
		player = curprops.car;
		foreach(GameObject item in carprefab)
		{
			item.SetActive(false);
		}
		// The int Random.Range excludes its max, so any index from 0 to Length-1 can be picked.
		int currentCar = Random.Range(0, carprefab.Length);
		carprefab[currentCar].SetActive(true);
		ElementsCar elementsCar = carprefab[currentCar].GetComponent<ElementsCar>();
		stopSignals = elementsCar.stopSignals;
		turnSignalLeft = elementsCar.turnSignalLeft;
		turnSignalRight = elementsCar.turnSignalRight;
		collider = elementsCar.collider;
	}
	private void TurnSignalsRightFlick()
	{
		// The flag starts false, so the first call at time 0 hides the lamp and the next one shows
		// it, blinking with a 0.6 second period.
		if(turnSignalsRightOn)
		{
			turnSignalRight.SetActive(true);
		}
		else
		{
			turnSignalRight.SetActive(false);
		}
		turnSignalsRightOn = !turnSignalsRightOn;
	}
	private void TurnSignalsLeftFlick()
	{
		if(turnSignalsLeftOn)
		{
			turnSignalLeft.SetActive(true);
		}
		else
		{
			turnSignalLeft.SetActive(false);
		}
		turnSignalsLeftOn = !turnSignalsLeftOn;
	}
	private void TryTurnLeft()
	{
		// The guard stops InvokeRepeating from stacking a second blink schedule and keeps both
		// directions from running at once.
		if(canTurnLeft && !turnLeft && !turnRight)
		{
			turnLeft = true;
			InvokeRepeating("TurnSignalsLeftFlick",0f, .3f);
		}
	}
	private void TryTurnRight()
	{
		if(canTurnRight && !turnRight && !turnLeft)
		{
			turnRight = true;
			InvokeRepeating("TurnSignalsRightFlick",0f, .3f);
		}
	}
	/// <summary>
	/// Ends a pending lane change in either direction: signals off, blinking stopped.
	/// </summary>
	private void CancelTurns()
	{
		turnSignalLeft.SetActive(false);
		CancelInvoke("TurnSignalsLeftFlick");
		turnLeft = false;
		turnSignalRight.SetActive(false);
		CancelInvoke("TurnSignalsRightFlick");
		turnRight = false;
	}
	void Update () 
	{		
		// Uses the flag from the previous frame, since isBraking is recomputed further down.
		if(isBraking)
		{
			stopSignals.SetActive(true);
		}
		else
		{
			stopSignals.SetActive(false);
		}
		// The roll happens only once per pass, when the car first comes within
		// distanceForAdjanceLane of the player.
		if(isAdjanceLane == false && isCheckRandom == false)
		{
			if(Vector3.Distance(player.transform.position, transform.position) < distanceForAdjanceLane)
			{
				isCheckRandom = true;
				// Gives an int from 0 to probability-1, so with 30 the change starts with a 1 in
				// 30 chance.
				if(Random.Range(0, probability) == 0)
				{
					if(canTurnLeft && canTurnRight)
					{
						if(Random.Range(0, 2) == 0)
						{
							TryTurnLeft();
						}
						else
						{
							TryTurnRight();
						}
					}
					else
					{
						// Only the permitted direction passes its guard; if neither side is
						// allowed, nothing starts.
						TryTurnLeft();
						TryTurnRight();
					}
				}
			}
		}
		if(reverse)
		{
			// z is updated in place and then written, so reverse cars move toward -z.
			transform.localPosition = new Vector3(x,0.0f, z-=Time.deltaTime*currentspeed);
		}
		else
		{
			transform.localPosition = new Vector3(x,0.0f, z+=Time.deltaTime*currentspeed);
		}
		// Fell behind: with distanceback 100, a car more than 150 units behind the player
		// reappears distanceforward ahead with a fresh speed and body.
		if (transform.localPosition.z < player.transform.localPosition.z - distanceback-50f)
		{
			z = player.transform.localPosition.z + distanceforward;
			x = xDefault;
			speed = Random.Range (speedmin, speedmax);
			isAdjanceLane = false;
			isCheckRandom = false;
			seconds = 0f;
			// Clears any turn left over from the previous pass so the respawned car starts
			// straight.
			CancelTurns();
			if (multipleCars == true)
			{
				currentcar = Random.Range(0, carprefab.Length);
				foreach(GameObject item in carprefab)
				{
					item.SetActive(false);
				}
				carprefab[currentcar].SetActive(true);
				script = carprefab[currentcar].GetComponent<ColorRandom>();
				script.action = true;
				ElementsCar elementsCar = carprefab[currentcar].GetComponent<ElementsCar>();
				stopSignals = elementsCar.stopSignals;
				turnSignalLeft = elementsCar.turnSignalLeft;
				turnSignalRight = elementsCar.turnSignalRight;
				collider = elementsCar.collider;
			}
			else
			{
				carprefab[0].SetActive(true);

				script = carprefab[0].GetComponent<ColorRandom>();
				script.action = true;
				ElementsCar elementsCar = carprefab[0].GetComponent<ElementsCar>();
				stopSignals = elementsCar.stopSignals;
				turnSignalLeft = elementsCar.turnSignalLeft;
				turnSignalRight = elementsCar.turnSignalRight;
				collider = elementsCar.collider;
			}
		}
		// Mirror case: a car too far ahead reappears distanceback behind the player, and this
		// branch also clears any return to its own lane.
		if (transform.localPosition.z > player.transform.localPosition.z + distanceforward+50f)
		{
			z = player.transform.localPosition.z - distanceback;
			x = xDefault;
			speed = Random.Range (speedmin, speedmax);
			isAdjanceLane = false;
			isCheckRandom = false;
			seconds = 0f;
			CancelTurns();
			isCancellChangeLane = false;
			if (multipleCars == true)
			{
				currentcar = Random.Range(0, carprefab.Length);
				foreach(GameObject item in carprefab)
				{
					item.SetActive(false);
				}
				carprefab[currentcar].SetActive(true);
				script = carprefab[currentcar].GetComponent<ColorRandom>();
				script.action = true;
				ElementsCar elementsCar = carprefab[currentcar].GetComponent<ElementsCar>();
				stopSignals = elementsCar.stopSignals;
				turnSignalLeft = elementsCar.turnSignalLeft;
				turnSignalRight = elementsCar.turnSignalRight;
				collider = elementsCar.collider;
			}
			else
			{
				carprefab[0].SetActive(true);
				
				script = carprefab[0].GetComponent<ColorRandom>();
				script.action = true;
				ElementsCar elementsCar = carprefab[0].GetComponent<ElementsCar>();
				stopSignals = elementsCar.stopSignals;
				turnSignalLeft = elementsCar.turnSignalLeft;
				turnSignalRight = elementsCar.turnSignalRight;
				collider = elementsCar.collider;
			}
		}
		isBraking = false;
		RaycastHit hit;
		// Both rays start 1.5 ahead and 0.5 up, offset 0.7 to either side, and reach 10 units.
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		Debug.DrawRay(transform.position + transform.right * -0.7f + transform.up*.5f + transform.forward*1.5f, Quaternion.AngleAxis(0f, transform.up)*forward * 10, Color.white);
		Debug.DrawRay(transform.position + transform.right *  0.7f + transform.up*.5f + transform.forward*1.5f, Quaternion.AngleAxis(0f, transform.up)*forward * 10, Color.white);
		// The left ray is tested only if the right ray did not flag an obstacle on the previous
		// frame.
		if(right == false && Physics.Raycast(transform.position + transform.right * -0.7f + transform.up*.5f + transform.forward*1.5f, Quaternion.AngleAxis(0f, transform.up)*forward, out hit, 10) )
		{
			if(hit.collider.tag =="Player" || hit.collider.tag =="Car")
			{
				isBraking = true;
				Debug.DrawRay(transform.position + transform.right * -0.7f + transform.up*.5f + transform.forward*1.5f, Quaternion.AngleAxis(0f, transform.up)*forward * 10, Color.red);
				// Speed scales with the gap over the ray's length of 10: a hit at 6 gives half
				// speed; under 1 unit it clamps to 0.
				currentspeed = (hit.distance-1) / 10 * speed;
				currentspeed = Mathf.Clamp(currentspeed,0,speed);
				left = true;
			}
			else
			{
				left = false;
			}
		}
		else
		{
			left = false;
		}
		// left already holds this frame's result, so at most one ray sets the braking speed per
		// frame.
		if(left == false && Physics.Raycast(transform.position + transform.right *  0.7f + transform.up*.5f + transform.forward*1.5f, Quaternion.AngleAxis(0f, transform.up)*forward, out hit, 10) )
		{
			if(hit.collider.tag =="Player" || hit.collider.tag =="Car")
			{
				isBraking = true;
				Debug.DrawRay(transform.position + transform.right *  0.7f + transform.up*.5f + transform.forward*1.5f, Quaternion.AngleAxis(0f, transform.up)*forward* 10, Color.red);
			// Same distance scaling as the left ray.
			currentspeed = (hit.distance-1) / 10 * speed;
			currentspeed = Mathf.Clamp(currentspeed,0,speed);
			right = true;
			}
			else
			{
				right = false;
			}
		}
		else
		{
			right = false;
		}
		// With nothing ahead, the car regains speed at about 6.7 units per second (1 / 0.15),
		// capped at its cruising speed.
		if(left == false && right == false && currentspeed < speed)
		{
			currentspeed += Time.deltaTime/.15f;
			currentspeed = Mathf.Clamp(currentspeed,0,speed);
		}
		foreach(GameObject wheel in wheels)
		{	
			// Wheels spin 150 degrees per second for each unit of current speed.
			wheel.transform.Rotate(Time.deltaTime*currentspeed*150,0.0f,0.0f);
		}
		if (turnLeft == true && canTurnLeft == true )
		{
			// The blinker runs for delaySecondsAdjanceLane seconds before the car starts drifting
			// sideways.
			seconds += Time.deltaTime;
			if (seconds >= delaySecondsAdjanceLane)
			{
				// The probe origin sits at the target lane's x, raycastHeight above the car.
				Vector3 rayLeftUp = transform.position;
				rayLeftUp.x = turnLeftX;
				rayLeftUp.y += raycastHeight;
				bool laneBlocked = false;

				// Probes forward, backward, and straight down from raycastLength higher; the ||
				// stops at the first hit, so hit holds that ray's result.
				if (Physics.Raycast(rayLeftUp, new Vector3( 0, 0, 1), out hit, raycastLength) || (Physics.Raycast(rayLeftUp, new Vector3( 0, 0, -1), out hit, raycastLength) || Physics.Raycast(new Vector3(rayLeftUp.x, rayLeftUp.y + raycastLength, rayLeftUp.z), new Vector3( 0, -1, 0) * raycastLength, out hit, raycastLength)))
				{
					if (hit.collider.tag == "Player" || hit.collider.tag == "Car")
					{
						// A hit on this car's own collider does not count as a blocked lane.
						if (hit.collider.gameObject != collider.gameObject)
						{
							Debug.DrawRay (rayLeftUp, new Vector3( 0, 0, 1) * raycastLength, Color.red);
							Debug.DrawRay (rayLeftUp, new Vector3( 0, 0, -1) * raycastLength, Color.red);
							Debug.DrawRay (new Vector3(rayLeftUp.x, rayLeftUp.y + raycastLength, rayLeftUp.z), new Vector3( 0, -1, 0) * raycastLength, Color.red);
							turnLeft = false;
							isAdjanceLane = true;
							turnSignalLeft.SetActive(false);
							CancelInvoke("TurnSignalsLeftFlick");
							// With the lane blocked, the turn ends and isCancellChangeLane eases x
							// back to xDefault.
							isCancellChangeLane = true;
							laneBlocked = true;
						}
					}
				}
				if (!laneBlocked)
				{
					Debug.DrawRay (rayLeftUp, new Vector3( 0, 0, 1) * raycastLength, Color.white);
					Debug.DrawRay (rayLeftUp, new Vector3( 0, 0, -1) * raycastLength, Color.white);
					Debug.DrawRay (new Vector3(rayLeftUp.x, rayLeftUp.y + raycastLength, rayLeftUp.z), new Vector3( 0, -1, 0) * raycastLength, Color.white);
				}
				if (reverse == false)
				{
					// The lateral step is deltaTime*currentspeed/10, so at speed 20 the car drifts
					// 2 units per second; reverse cars mirror the direction.
					x -= Time.deltaTime*currentspeed/10f;
				}
				else
				{
					x += Time.deltaTime*currentspeed/10f;
				}
				// Reaching turnLeftX completes the change, and isAdjanceLane keeps the car from
				// rolling again.
				if (reverse == false && x <= turnLeftX || reverse == true && x >= turnLeftX)
					{
						turnSignalLeft.SetActive(false);
						CancelInvoke("TurnSignalsLeftFlick");
						turnLeft = false;
						isAdjanceLane = true;
					}
			}
		}
		if (turnRight == true && canTurnRight == true )
		{
			seconds += Time.deltaTime;
			if (seconds >= delaySecondsAdjanceLane)
			{
				Vector3 rayRightUp = transform.position;
				rayRightUp.x = turnRightX;
				rayRightUp.y += raycastHeight;
				bool laneBlocked = false;
				// Same three probes as on the left side, placed at turnRightX.
				if (Physics.Raycast(rayRightUp, new Vector3( 0, 0, 1) * raycastLength, out hit, raycastLength) || (Physics.Raycast(rayRightUp, new Vector3( 0, 0, -1) * raycastLength, out hit, raycastLength) || Physics.Raycast(new Vector3(rayRightUp.x, rayRightUp.y + raycastLength, rayRightUp.z), new Vector3( 0, -1,0) * raycastLength, out hit, raycastLength)))
				{
					if (hit.collider.tag == "Player" || hit.collider.tag == "Car")
					{
						if (hit.collider.gameObject != collider.gameObject)
						{
							Debug.DrawRay (rayRightUp, new Vector3( 0, 0, 1) * raycastLength, Color.red);
							Debug.DrawRay (rayRightUp, new Vector3( 0, 0, -1) * raycastLength, Color.red);
							Debug.DrawRay (new Vector3(rayRightUp.x, rayRightUp.y + raycastLength, rayRightUp.z), new Vector3( 0, -1, 0) * raycastLength, Color.red);
							turnSignalRight.SetActive(false);
							CancelInvoke("TurnSignalsRightFlick");
							turnRight = false;
							isCancellChangeLane = true;
							isAdjanceLane = true;
							laneBlocked = true;
						}
					}
				}
				if (!laneBlocked)
				{
					Debug.DrawRay (rayRightUp, new Vector3( 0, 0, 1) * raycastLength, Color.white);
					Debug.DrawRay (rayRightUp, new Vector3( 0, 0, -1) * raycastLength, Color.white);
					Debug.DrawRay (new Vector3(rayRightUp.x, rayRightUp.y + raycastLength, rayRightUp.z), new Vector3( 0, -1, 0) * raycastLength, Color.white);
				}
				if (reverse == false)
				{
					x += Time.deltaTime*currentspeed/10f;
					
				}
				else
				{
					x -= Time.deltaTime*currentspeed/10f;
				}
				// The right change completes once x passes turnRightX in the direction of travel.
				if (reverse == false && x >= turnRightX || reverse == true && x <= turnRightX)
					{
						turnSignalRight.SetActive(false);
						CancelInvoke("TurnSignalsRightFlick");
						turnRight = false;
						isAdjanceLane = true;
					}
			}
		}
		// Moves x back at the same lateral rate and stops once it reaches or passes xDefault.
		if (isCancellChangeLane == true)
		{
			if (x > xDefault)
			{
				x -= Time.deltaTime*currentspeed/10f;
				if (x <= xDefault)
				{
					isCancellChangeLane = false;
				}
			}
			else
			{
				x += Time.deltaTime*currentspeed/10f;
				if (x >= xDefault)
				{
					isCancellChangeLane = false;
				}
			}
		}
	}
}
