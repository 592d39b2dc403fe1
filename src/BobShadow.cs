/*
 * Keeps a shadow sprite at height HeightBias below its target and fades it from MaxAlpha near the
 * floor to transparent at MaxHeight.
 */
using UnityEngine;

public class BobShadow : MonoBehaviour 
{
	public Transform TargetObj;
	private UISprite Sprite;
	
	public float HeightBias = 0.008f;
	public float MaxHeight = 1f;
	public float MaxAlpha = 0.5f;

	void Start () 
	{
		Sprite = GetComponent<UISprite>();
		if (TargetObj == null)
			TargetObj = transform.parent;
	}
	
	void LateUpdate () 
	{		
		float ObjHeight = TargetObj.position.y;
		// With the defaults, a target at y=0.504 gives 0.5, so alpha 0.25.
		float HeightPercent = Mathf.Clamp01(Mathf.InverseLerp(HeightBias, MaxHeight, ObjHeight)); 
		float NewSpriteA = Mathf.Lerp(MaxAlpha, 0, HeightPercent);
		
		transform.position = new Vector3 (transform.position.x, HeightBias, transform.position.z);
		if (Sprite.color.a != NewSpriteA)
			Sprite.color = new Color (1, 1, 1, NewSpriteA);
	}

}
