using UnityEngine;

public class SnowballDestruction : MonoBehaviour {

	public GameObject rockEnd;

	// Use this for initialization
	void Start () {

		// This requires an object named "SnowballEnd" in the scene, or rockEnd is null and Update
		// throws.
		rockEnd = GameObject.Find ("SnowballEnd");
		
	}
	
	// Update is called once per frame
	void Update () {

		if (transform.position.y < rockEnd.transform.position.y) {
			Destroy (gameObject);
		}
		
	}
}
