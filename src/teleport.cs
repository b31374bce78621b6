/*
 * Cycles the renderer's materials through the textures every framespause frames. It also moves the
 * object of any entering rigidbody to the target's x and z, keeping its height. A teleportdisabled
 * component marks moved objects so they are not moved again while it remains.
 */
using UnityEngine;

[System.Serializable]
public class teleport : MonoBehaviour {
	public Texture2D[] textures;
	private int textureindex;
	public Transform teleportto;
	public int framespause = 3;
	private int frameindex;

	public void Start () {
	}
	
	public void Update () {
		// frameindex starts at 0, so with 3 the first swap happens on the fourth frame and then
		// every third frame.
		if(frameindex == framespause) {
			if(textureindex >= textures.Length) textureindex = 0;
			foreach(Material part in renderer.materials) {
				part.SetTexture("_MainTex",textures[textureindex]);
			}
			textureindex +=1;
			frameindex = 0;
		}
		frameindex +=1;
	}
	
	public void OnTriggerEnter (Collider other) {
		if(other.attachedRigidbody) {
			if(!other.attachedRigidbody.gameObject.GetComponent(typeof(teleportdisabled))) {
				other.attachedRigidbody.gameObject.AddComponent(typeof(teleportdisabled));
				Vector3 position = other.attachedRigidbody.gameObject.transform.position;
				position.x = teleportto.position.x;
				other.attachedRigidbody.gameObject.transform.position = position;
				position = other.attachedRigidbody.gameObject.transform.position;
				position.z = teleportto.position.z;
				other.attachedRigidbody.gameObject.transform.position = position;
			}
		}
	}
}
