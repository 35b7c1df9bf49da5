/*
 * Holds only a static Loaded flag, which no other code shown reads.
 */
using UnityEngine;

public class LoadGameEngine : MonoBehaviour {

    public static bool Loaded = false;
}
