using UnityEngine;

/// <summary>
/// Removes a coin burst once its particles have died out, so bursts do not pile up under the
/// generators.
/// </summary>
public class ParticleEvents : MonoBehaviour {

	void Update () {
		if(!particleSystem.IsAlive()){
			Destroy(gameObject);
		}
	}
}
