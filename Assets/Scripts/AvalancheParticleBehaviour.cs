/*
 * Once its rock turns non-kinematic, sets the child dust emitter to size 0.1 and tweens both size
 * bounds up to 15 over ParticleTime seconds; Update polls for that change every frame.
 */
using UnityEngine;

public class AvalancheParticleBehaviour : MonoBehaviour {
	
	public float ParticleTime;
	 
	private ParticleEmitter DustParticles;
	private bool AllreadyStarted;
	
	float fromValue = 0.1f;
	
	private void Start()
	{
	}
	
	private void Update()
	{
		if (!this.gameObject.rigidbody.isKinematic && !AllreadyStarted)
		{
			AllreadyStarted = true;
			DustParticles = this.gameObject.GetComponentInChildren<ParticleEmitter>();
			DustParticles.minSize = 0.1f;
			DustParticles.maxSize = 0.1f;
			AdjustParticleSize();
			Debug.Log("AdjustParticleSize");
			
		}
	}
	
	private void AdjustParticleSize()
	{
		iTween.ValueTo(this.gameObject,iTween.Hash(
			"from", fromValue,
			"to", 15.0f,
			"time", ParticleTime,
			"onupdatetarget", this.gameObject,
			"onupdate", "tweenOnUpdateCallBack"));
	}

	/// <summary>
	/// iTween calls this every frame of the tween with the interpolated size.
	/// </summary>
	void tweenOnUpdateCallBack(float newValue) {
		fromValue = newValue;
		DustParticles.maxSize = newValue;
		DustParticles.minSize = newValue;
	}
}
