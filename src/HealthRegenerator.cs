/*
 * A component holding a Stickman and a Transform reference, nothing more.
 */
using UnityEngine;

public class HealthRegenerator : MonoBehaviour {
	public Stickman stickman;
	public Transform regenPoint;
}
