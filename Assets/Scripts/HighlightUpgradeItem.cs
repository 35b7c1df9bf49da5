/*
 * Activate makes this object bob 0.1 local units up and back in a ping-pong loop, and DeActivate
 * stops its iTween animations.
 */
using UnityEngine;

public class HighlightUpgradeItem : MonoBehaviour {
	
	void DeActivate () {
		iTween.Stop(this.gameObject);
	}
	
	void Activate () {
		iTween.MoveBy(this.gameObject,iTween.Hash("y",.1f,"time",0.5f,"easetype","easeOutSine","islocal",true,"looptype","pingPong"));
	}
	

}
