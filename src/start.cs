/*
 * While time runs, keeps every wheel's motor torque at zero and plays a slideshow. Each texture
 * slides down and fades; the next starts again at height 0.5 and half alpha. After the last
 * texture, the object is destroyed.
 */
using UnityEngine;

[System.Serializable]
public class start : MonoBehaviour {
	public Texture2D[] textures;
	private int i;
	
	public void Start () {
		guiTexture.texture = textures[0];
	}
	
	public void LateUpdate () {
		
		if(Time.timeScale != 0) {
			WheelCollider[] colliders = FindObjectsOfType(typeof(WheelCollider)) as WheelCollider[];
			foreach (var part in colliders) {
				part.motorTorque = 0;
			}
			Vector3 position = transform.position;
			position.y -= 0.3f * Time.deltaTime;
			transform.position = position;
			Color color = guiTexture.color;
			color.a -= 1 * Time.deltaTime;
			guiTexture.color = color;
			// At 0.3 units per second from 0.5, each texture lasts about 0.67 seconds.
			if(transform.position.y < 0.3f) {
				i +=1;
				if(i == textures.Length) {
					print(Time.time);
					Destroy(gameObject,0);
				}else{
					position = transform.position;
					position.y = 0.5f;
					transform.position = position;
					color = guiTexture.color;
					color.a = 0.5f;
					guiTexture.color = color;
					guiTexture.texture = textures[i];
				}
			}
		}
	}
}
