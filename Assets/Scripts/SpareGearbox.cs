/*
 * Stores a gearRatios animation curve on the object; it has no behaviour of its own.
 */
using UnityEngine;

public class SpareGearbox : MonoBehaviour {

	public AnimationCurve gearRatios;


}
