/*
 * Turns a pointer held on a screen bar into a steering value from -1 to 1. Start caches the widget
 * and slider, measures the bar's screen rectangle and hides the object. Each Update claims a press
 * that begins inside that rectangle and fades the widget's alpha up while selected. It maps the
 * pointer's position along the bar's long axis to both the slider value and Direction. With no
 * press, both return to the centre.
 */
using UnityEngine;

public class InputBar : MonoBehaviour {

	public float MaxAlpha = 0.5f;
	public float MinAlpha = 0.0f;
	public float AlphaSpeed = 1f;
	
	public bool IsSelected;
	public UIWidget Widget;
	public BrushCtrl PlayerControl;
	public float Direction;
	public UISlider Slider; 
	
	private Rect BarRect;
	private int TouchId = -1;

	//-------------------------------------------------------------
	void Start()
	{
		if ( !Widget)
		Widget= gameObject.GetComponent<UIWidget>();

		if ( !Slider)
		Slider = gameObject.GetComponent<UISlider>();

		Slider.thumb.GetComponent<Collider>().enabled = false;
		
		InitRectangle();

		gameObject.SetActive(false);
	}

	//-------------------------------------------------------------
	public void InitRectangle()
	{
		Camera cam = NGUITools.FindInParents<Camera>(transform);
		BoxCollider Bounds = GetComponent<Collider>() as BoxCollider;
		// Projects two opposite corners of the box collider into screen space; the min and max
		// below put them in order, because a transform or the camera can flip an axis.
		Vector3 BoundsMask0 = cam.WorldToScreenPoint(transform.TransformPoint(Bounds.center - Bounds.size/2));
		Vector3 BoundsMask1 = cam.WorldToScreenPoint(transform.TransformPoint(Bounds.center + Bounds.size/2));

		Vector3 Min = new Vector3(Mathf.Min(BoundsMask0.x, BoundsMask1.x), Mathf.Min(BoundsMask0.y, BoundsMask1.y), 0);
		Vector3 Max = new Vector3(Mathf.Max(BoundsMask0.x, BoundsMask1.x), Mathf.Max(BoundsMask0.y, BoundsMask1.y), 0);
		
		BarRect = new Rect(Min.x, Min.y, Max.x - Min.x, Max.y - Min.y);
	}

	//-------------------------------------------------------------
	public void OnHover(bool Hover)
	{
		IsSelected = Hover;

		if (IsSelected)
		Slider.value = 0.5f;
	}

	//-------------------------------------------------------------
	public void Update()
	{
		float RDT = RealTime.deltaTime;

		UpdateTouchID();
		// A press that began inside stays selected even after the pointer leaves the rectangle.
		IsSelected = HasAnyTouchInside() || TouchId >= 0;
		
		float TargetAlpha = IsSelected? MaxAlpha: MinAlpha;
		float Alpha = Widget.alpha;
		// Fades in four times faster than it fades out: with AlphaSpeed 1, going from 0 to 0.5
		// takes 0.125 s, and coming back takes 0.5 s.
		float Speed = IsSelected? AlphaSpeed * 4f : AlphaSpeed;

		if (Alpha != TargetAlpha)
		Widget.alpha = Mathf.MoveTowards(Alpha, TargetAlpha, RDT * Speed);
		
		
		
		if ( TouchId >= 0)
		{
			Vector3 MousePos = Input.mousePosition;
			
			float SliderValue = GetSliderValue(MousePos);
			Slider.value = SliderValue;
			
			// Maps 0..1 onto -1..1: a slider value of 0.75 gives Direction 0.5, and the centre 0.5
			// gives 0.
			Direction = SliderValue * 2 - 1;
		}
		else
		{
			Direction = 0;
			Slider.value = 0.5f;
		}
		
		
		
	}

	//-------------------------------------------------------------
	float GetSliderValue(Vector3 Pos)
	{
		
		// A bar wider than it is tall is read along x; otherwise it is read along y.
		if ( BarRect.width > BarRect.height)
		{
			float Value = Pos.x - BarRect.xMin;
			
			Value = Mathf.Clamp01(Value / BarRect.width);
		
			// A bar in the upper half of the screen reverses the value, so a pointer 25% of the
			// way from the bar's left edge gives 0.75.
			if ( BarRect.yMin > Screen.height * 0.5f)
			Value = 1f - Value;
			
			return Value;
		}
		else
		{
			float Value = Pos.y - BarRect.yMin;
			
			Value = Mathf.Clamp01(Value / BarRect.height);
		
			// Likewise, a vertical bar lying in the left half of the screen reverses its value.
			if ( BarRect.xMax < Screen.width * 0.5f)
			Value = 1f - Value;
			
			return Value;
		}
	}

	//-------------------------------------------------------------
	void UpdateTouchID()
	{
		if ( TouchId >= 0)
		{
			int idx = GetSelectedTouchIndex();
			
			// Releases the press when no touch has the tracked id and the mouse button is up, or
			// when that touch has ended or been cancelled.
			if ( ( idx < 0 && !Input.GetMouseButton(0) ) || (idx >= 0 && (Input.touches[idx].phase == TouchPhase.Canceled || Input.touches[idx].phase == TouchPhase.Ended) ) )
			{
				TouchId = -1;
			}
		}
		else
		{
			if ( Input.GetMouseButton(0))
			{
				// Runs a single pass on the mouse position; a mouse press inside the rectangle
				// claims id 0.
				for ( int i = 0, c = 1; i < c; ++i)
				{
					Vector3 Pos = Input.mousePosition;
					
					if ( BarRect.Contains(Pos) )
					{
						TouchId = 0;
						return;
					}
				}
			
			}
		}
	}

	//-------------------------------------------------------------
	int GetSelectedTouchIndex()
	{
		for ( int i = 0, c = Input.touchCount; i < c; ++i)
			if ( Input.GetTouch(i).fingerId == TouchId)
				return i;

		// Returns -1 when no current touch carries TouchId.
		return -1;
	}

	//-------------------------------------------------------------
	bool HasAnyTouchInside()
	{
		for ( int i = 0, c = 1; i < c; ++i)
		{
			Vector3 Pos = Input.mousePosition;

			if ( BarRect.Contains(Pos) )
			return true;	
		}

		return false;
	}

}
