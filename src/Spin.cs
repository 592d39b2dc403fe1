/*
 * Rotates the object steadily by rotationsPerSecond turns per axis, through its Rigidbody in
 * FixedUpdate when it has one, otherwise through the transform in Update.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Spin")]
public class Spin : MonoBehaviour
{
	public Vector3 rotationsPerSecond = new Vector3(0f, 0.1f, 0f);

	Rigidbody mRb;
	Transform mTrans;

	void Start ()
	{
		mTrans = transform;
		mRb = GetComponent<Rigidbody>();
	}

	void Update ()
	{
		if (mRb == null) ApplyDelta(Time.deltaTime);
	}

	void FixedUpdate ()
	{
		if (mRb != null) ApplyDelta(Time.deltaTime);
	}

	public void ApplyDelta (float delta)
	{
		// Turns become degrees here: the default 0.1 on y over a 0.02 s step gives 0.72 degrees.
		delta *= 360f;

		Quaternion rot = Quaternion.Euler(rotationsPerSecond * delta);

		if (mRb == null)
		{
			mTrans.rotation = mTrans.rotation * rot;
		}
		else
		{
			mRb.MoveRotation(mRb.rotation * rot);
		}
	}
}
