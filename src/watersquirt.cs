/*
 * Scales a spray emitter with speed. The first Update climbs at most two levels above the parent
 * until it finds one named water, keeps the emitter's starting upward velocity, and sets side from
 * the parent's z. Later frames raise height and sideways spread with squared speed.
 */
using UnityEngine;

[System.Serializable]
public class watersquirt : MonoBehaviour {
	
	public GameObject car;
	public float classicheight;
	public bool first = true;
	
	public int side = 1;
	
	public void Awake () {
	
	}
	
	public void Update () {
		
		if(first) {
			car = transform.parent.gameObject;
			
			classicheight = particleEmitter.worldVelocity.y;
			
			for(int i = 0;i < 2;i+= 1) {
				if(car.name == "water") {
					break;
				}else{
					car = car.transform.parent.gameObject;
				}
			}

			if(transform.parent.localPosition.z > 0) {
				side = 1;
			}else{
				side = -1;
			}
			
			first = false;
		}
		
		
		float sqrspd = car.rigidbody.velocity.sqrMagnitude;
		
		// For example, squared speed 350 and classicheight 1 give 1.2; at rest the value is 0.
		float h = (sqrspd / 350) * (classicheight + 0.2f);
		
		Vector3 worldVelocity = particleEmitter.worldVelocity;
		worldVelocity.y = h;
		particleEmitter.worldVelocity = worldVelocity;
		Vector3 localVelocity = particleEmitter.localVelocity;
		localVelocity.z = 3;
		particleEmitter.localVelocity = localVelocity;
		
		float x = side * (sqrspd / 200 + 0.5f);
		localVelocity = particleEmitter.localVelocity;
		localVelocity.x = x;
		particleEmitter.localVelocity = localVelocity;
	}
}
