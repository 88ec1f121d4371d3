using UnityEngine;

public class Drivetrain : MonoBehaviour
{
	// How far below the car the ground may lie while its wheels still touch it.
	public float groundReach = 1.0f;

	public bool OnGround()
	{
		RaycastHit hit;
		return Physics.Raycast(transform.position, Vector3.down, out hit, groundReach);
	}
}
