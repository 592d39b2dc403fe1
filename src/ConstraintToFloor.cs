/*
 * Each late update snaps the object's y to FloorHeight once it drifts more than 0.01 away.
 */
using UnityEngine;

public class ConstraintToFloor : MonoBehaviour {
	
	public float FloorHeight;
	
	public void LateUpdate () {
		if (Mathf.Abs ( transform.position.y - FloorHeight ) > 0.01f)
			transform.position = new Vector3(transform.position.x, FloorHeight, transform.position.z);
	}
}
