/*
 * Adds up how far a vehicle travels on the ground, measured flat with height ignored, into a
 * static total that other scripts read. Each frame it compares the current position with a saved
 * anchor point and adds the gap once it is more than one unit while the car is grounded.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;

public class Distance : MonoBehaviour
{
    public static Transform myTransform;
    Drivetrain drivetrainScript;
    Vector3 newPosition;
    Vector3 oldPosition;

    public static ObscuredFloat distance = 0;
    public static ObscuredFloat currentDistance = 0;

    void Start()
    {
        distance = 0;
        myTransform = gameObject.transform;
        oldPosition = myTransform.position;
        oldPosition.y = 0;
    }

    void Update()
    {
        if (drivetrainScript == null)
        {
            drivetrainScript = GetComponent<Drivetrain>();
        }

        newPosition = myTransform.position;
        newPosition.y = 0;

        if (drivetrainScript.OnGround())
        {
            currentDistance = Vector3.Distance(oldPosition, newPosition);
        }
        else
        {
            // While the car is in the air, the anchor moves along with it, so jumps add no
            // distance.
            oldPosition = newPosition;
        }

        if (currentDistance > 1 && drivetrainScript.OnGround())
        {
            distance += currentDistance;
            oldPosition = newPosition;
        }

    }
}
