// Stand-in for the NGUI UI library's widgets and controls (UIWidget, UISprite, UILabel, UIPanel,
// UIProgressBar, UISlider, UIToggle, UIButton, UIGrid, UIDragScrollView). Nothing is drawn: each
// widget only holds its state.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;

	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }

	// The camera that draws this widget: the nearest one above it, else the main camera.
	public Camera anchorCamera
	{
		get { Camera c = NGUITools.FindInParents<Camera>(gameObject); return c != null ? c : Camera.main; }
	}

	// The placeholder art has no native pixel size, so there is nothing to snap to.
	public void MakePixelPerfect () { }
}

public class UISprite : UIWidget
{
	public string spriteName;
	[SerializeField] float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	// Rebuilds the panel's draw calls; the stand-in draws nothing.
	public void Refresh () { }
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public Transform thumb;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			UIProgressBar prev = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = prev;
		}
	}
}

public class UISlider : UIProgressBar { }

public class UIToggle : MonoBehaviour { }

public class UIButton : MonoBehaviour
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	// The UI camera sends "OnClick" to the clicked object.
	void OnClick ()
	{
		if (!enabled) return;
		UIButton prev = current;
		current = this;
		EventDelegate.Execute(onClick);
		current = prev;
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	// Lays the active children out by name, one cell each, starting at the grid's origin.
	public void Reposition ()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		for (int i = 0; i < list.Count; i++)
		{
			int line = 0, cell = i;
			if (arrangement == Arrangement.Vertical) { line = i; cell = 0; }
			Vector3 p = list[i].localPosition;
			p.x = cell * cellWidth;
			p.y = -line * cellHeight;
			list[i].localPosition = p;
		}
	}
}

public class UIDragScrollView : MonoBehaviour { }
