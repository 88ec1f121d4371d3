/*
 * Holds one car body's stop lights, turn signals and collider objects.
 */
using UnityEngine;

public class ElementsCar : MonoBehaviour
{
	public GameObject stopSignals;
	public GameObject turnSignalLeft;
	public GameObject turnSignalRight;
	public GameObject collider;
}
