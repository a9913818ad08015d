/*
 * Emits ten-particle bursts from seven particle systems in a repeating sequence, paced by counted
 * frames rather than elapsed time.
 */
using UnityEngine;

public class TakeOffLightsScript : MonoBehaviour {
	public ParticleSystem[] lights;
	private int lightsTimer;
	void Update () {
		lightsTimer++;
		if(lightsTimer==1) {
			lights[0].Emit(10);
		}
		else if(lightsTimer==20) {
			lights[1].Emit(10);
			lights[2].Emit(10);
		}
		else if(lightsTimer==30) {
			lights[3].Emit(10);
			lights[4].Emit(10);
		}
		else if(lightsTimer==40) {
			lights[5].Emit(10);
			lights[6].Emit(10);
			// Resetting here restarts the cycle, since the next Update makes the counter 1 and
			// fires the first system again.
			lightsTimer = 0;
		}
	}
}
