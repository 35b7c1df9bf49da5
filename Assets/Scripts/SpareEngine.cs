using UnityEngine;

//useless class that is used to save information to prefabs that may be lost when the scripts are stripped
//namely this stores what the torque curve was for a given map.
public class SpareEngine : MonoBehaviour {
	public AnimationCurve torqueCurve;
}
