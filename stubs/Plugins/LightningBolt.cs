// Stand-in for the Standard Assets procedural LightningBolt: draws a flickering bolt towards its
// target in Unity; nothing is drawn here, the Loading scene only switches bolts on.
using UnityEngine;

public class LightningBolt : MonoBehaviour { }
