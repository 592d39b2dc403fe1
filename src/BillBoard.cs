using UnityEngine;

public class BillBoard : MonoBehaviour {

	public Camera TargetCamera;
	private Vector3 vRightInitial;
	public bool FollowAxis = false;
	
	// Use this for initialization
	void Start () {
		if (TargetCamera == null)
			TargetCamera = Camera.main;
		
		vRightInitial = -transform.right;
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{		
		//look directly at the target
		if(FollowAxis)
		{
			Vector3 dirToTarget = TargetCamera.transform.position - transform.position;
			Vector3 up = -Vector3.Cross (dirToTarget, vRightInitial).normalized;
			dirToTarget=dirToTarget.normalized;
			transform.rotation = Quaternion.LookRotation(dirToTarget,up);
			return;
		} 
		
		//get up vector parallel to image plane
		Vector3 dirToCamera = TargetCamera.transform.position - transform.position;
		Vector3 upOnImagePlane = -Vector3.Cross (dirToCamera, TargetCamera.transform.right).normalized;
		
		transform.rotation = Quaternion.LookRotation(dirToCamera,upOnImagePlane);
	}

}
