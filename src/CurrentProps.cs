/*
 * Holds the player car that objects given these props refer to.
 */
using UnityEngine;

public class CurrentProps : MonoBehaviour
{
	public GameObject car;
}
