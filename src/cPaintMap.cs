/*
 * Keeps a 512x512 grid of painted color indices plus a blended color buffer uploaded to a texture
 * on the object tagged PaintMap. DrawCapsule and DrawSphere rasterize their outline into per-row
 * min and max spans (FillSpans) using Bresenham lines and midpoint circles. They then fill each
 * row with DrawHLine, which softens edges and keeps per-color pixel counts. The static helpers map
 * between colors, color indices and player descriptors in cSettings. Initialize must run before
 * drawing.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class cPaintMap
{
	static Color32 Color_Green = Color.green;
	static Color32 Color_Red = Color.red;
	static Color32 Color_Blue = new Color32(0, 82, 255, 255);
	static Color32 Color_Magenta = Color.magenta;
	static Color32 Color_Cyan = Color.cyan;
	static Color32 Color_Yellow = new Color32(255, 255, 0, 255);
	static Color32 Color_Pink = new Color32(255, 127, 127, 255);
	static Color32 Color_Orange = new Color32(255, 127, 0, 255);
	static Color32 Color_White = Color.white;

	public Texture2D pTexture;
	private float LastTimePaintTextureUpdated;

	public List<CapsuleCollider> Obstacles = new List<CapsuleCollider>();
	
	/// <summary>
	/// This holds pixel counts per color index, with 0 for unpainted white. Their sum stays
	/// MapWidth*MapHeight because each repaint moves one count from the old index to the new one.
	/// </summary>
	public int[] aColorCoverage = new int[9];
	/// <summary>
	/// This is the target that CustomUpdate eases aColorCoverage_Delta toward, shifting reported
	/// coverage without changing real pixel counts.
	/// </summary>
	public int[] aColorCoverage_DeltaTarget = new int[9];
	public float[] aColorCoverage_Delta = new float[9];

	/// <summary>
	/// The arrays below are sized with a literal 512, so these fields must keep matching them.
	/// </summary>
	public int MapWidth = 512;
	public int MapHeight = 512;
	byte[] ColorMap = new byte[512*512];
	Color32[] ColorMapSmooth = new Color32[512*512];
	
	/// <summary>
	/// This holds the minimum x (column 0) and maximum x (column 1) touched on each row by the
	/// current shape's outline.
	/// </summary>
	private int[,] FillSpans = new int[512,2];

	public void Initialize()
	{
		// The texture is created and bound only once and reused by later Initialize calls.
		if(pTexture == null)
		{
			pTexture = new Texture2D(MapWidth, MapHeight, TextureFormat.ARGB32, false);
			pTexture.filterMode = FilterMode.Point;
			pTexture.wrapMode = TextureWrapMode.Clamp;
			
			GameObject plane = GameObject.FindGameObjectWithTag("PaintMap");
			plane.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", pTexture);
		}
		
		for(int i=0; i < MapWidth*MapHeight; ++i)
		{
			ColorMap[i] = 0;
			ColorMapSmooth[i] = Color_White;
		}
		
		pTexture.SetPixels32(ColorMapSmooth);
		pTexture.Apply();

		// The whole map starts as white, so index 0 owns every pixel.
		aColorCoverage[0] = MapWidth*MapHeight;
		// Index 0 is skipped here, so its delta values are not reset.
		for(int i=1; i < aColorCoverage.Length; ++i)
		{
			aColorCoverage[i] = 0;
			aColorCoverage_DeltaTarget[i] = 0;
			aColorCoverage_Delta[i] = 0;
		}

		Obstacles.Clear();
		GameObject parentObstacles = GameObject.Find("Obstacles");
		if(parentObstacles != null)
		{
			//Get Capsule Obstacles collider. Only Capsule at this point.
			CapsuleCollider col;
			// Only direct children with a CapsuleCollider are collected.
			for(int i=0; i<parentObstacles.transform.childCount; ++i)
			{
				col = parentObstacles.transform.GetChild(i).gameObject.GetComponent<CapsuleCollider>();
				if(col != null)
				{
					Obstacles.Add(col);
				}
			}
		}
	}
	
	public int GetColorCoverage(int i)
	{
		// Reported coverage is the real count plus the eased display offset.
		return aColorCoverage[i] + (int)aColorCoverage_Delta[i];
	}

	public void CustomUpdate()
	{
		//Texture Paint update		
		if(Time.realtimeSinceStartup - LastTimePaintTextureUpdated > 1.0f/30000.0f)
		{
			LastTimePaintTextureUpdated = Time.realtimeSinceStartup;
			
			pTexture.SetPixels32(ColorMapSmooth);
			pTexture.Apply(false);
		}

		//Delta update
		float step = 10000 * Time.deltaTime;
		for(int i=0; i<aColorCoverage.Length; ++i)
		{
			aColorCoverage_Delta[i] = Mathf.MoveTowards(aColorCoverage_Delta[i], aColorCoverage_DeltaTarget[i], step);
		}
	}

	private void DrawHLine(int x1, int x2, int y, Color32 DrawColor, byte DrawColorIndex)
	{
		int MapOffset = y*MapWidth+x1;

		int imax = MapOffset + (x2-x1);
		// The loop bound is inclusive, so a row from x1 to x2 paints x2-x1+1 pixels.
		for(int i=MapOffset; i <= imax; ++i)
		{
			byte prevcol = ColorMap[i];
			float filcol = Filter_FadeBorder(i, MapOffset, imax, x1, y);
			// Interior pixels take the color directly. Edge pixels blend with a weight of at least
			// 0.2. For example, filcol 1/3 gives pct 0.467, mixing 46.7% new color into the
			// existing color.
			if(filcol == 1.0f)
			{
				ColorMapSmooth[i] = DrawColor;
			}
			else
			{
				float pct = filcol * 0.8f + 0.2f;
				float pct2 = (1.0f - pct);
				Color32 DrawColorSmooth = ColorMapSmooth[i];
				DrawColorSmooth.r = (byte)(DrawColor.r * pct + DrawColorSmooth.r*pct2);
				DrawColorSmooth.g = (byte)(DrawColor.g * pct + DrawColorSmooth.g*pct2);
				DrawColorSmooth.b = (byte)(DrawColor.b * pct + DrawColorSmooth.b*pct2);
				ColorMapSmooth[i] = DrawColorSmooth;
			}

			// A pixel repainted with its current index leaves the counts unchanged.
			if(prevcol != DrawColorIndex)
			{
				//Notify the the color changed
				aColorCoverage[DrawColorIndex]++;
				aColorCoverage[prevcol]--;
				
				ColorMap[i] = DrawColorIndex;
			}
		}
	}

	float Filter_FadeBorder(int xx, int mx1, int mx2, int x1, int y)
	{
		// This finds the distance to the nearer row end. Pixels 0, 1 and 2 from an end get 0, 1/3
		// and 2/3, and from 3 onward get 1.
		int x_mx1 = xx - mx1;
		int mx2_x = mx2 - xx;
		float FadeBorderX = (x_mx1 < mx2_x)? x_mx1 : mx2_x;

		if(FadeBorderX >= 3)
		{
			FadeBorderX = 1.0f;
		}
		else
		{
			FadeBorderX /= 3f;
		}

		float FadeBorderY = 1.0f;
		int MapXX = x1 + x_mx1;
		int OppY1, OppY2;

		// Rows one and two above and below are checked. If either does not cover this column, the
		// pixel is 1 or 2 rows from the shape's top or bottom edge and gets 1/3 or 2/3. Cleared
		// rows, where min is 10000 and max is -1, never cover a column.
		for(int i=1; i<3; ++i)
		{
			OppY1 = y-i;
			OppY2 = y+i;
			if((OppY1 >= 0 && (FillSpans[OppY1,0] > MapXX ||FillSpans[OppY1,1] < MapXX)) || 
			   (OppY2 < MapHeight && (FillSpans[OppY2,0] > MapXX ||FillSpans[OppY2,1] < MapXX)))
			{
				FadeBorderY = i / 3f;
				break;
			}
		}

		return FadeBorderX * FadeBorderY;
	}

	private void ClearFillPoints()
	{
		for(int y=0; y < MapHeight; ++y)
		{
			// These sentinels make the first AddFillPoint on a row set both min and max, and let
			// callers skip rows whose max is still negative.
			FillSpans[y,0] = 10000;
			FillSpans[y,1] = -1;
		}
	}

	private void AddFillPoint(int x, int y)
	{
		// Rows off the map are dropped. Columns are not clamped here but when the row is drawn.
		if(y < 0 || y >= MapHeight)
			return;

		if(x < FillSpans[y, 0])
		{
			FillSpans[y, 0] = x;
		}
		if(x > FillSpans[y,1])
		{
			FillSpans[y, 1] = x;
		}
	}

	private void AddLineToFillPoints(int x0, int y0, int x1, int y1) 
	{
		// For steep lines the axes are swapped so the loop steps along the longer axis and leaves
		// no row without a point. The points are swapped back when stored.
		bool steep = Mathf.Abs(y1 - y0) > Mathf.Abs(x1 - x0);
		int swap;
		
		if (steep) 
		{
			swap = x0; x0 = y0; y0 = swap;
			swap = x1; x1 = y1; y1 = swap;
		}
		
		if (x0 > x1) 
		{
			swap = x0; x0 = x1; x1 = swap;
			swap = y0; y0 = y1; y1 = swap;
		}
		
		int dx = x1 - x0;
		int dy = Mathf.Abs(y1 - y0);
		int error = dx / 2;
		
		int ystep;
		int y = y0;
		if (y0 < y1) {
			ystep = 1;
		} else {
			ystep = -1;
		}
		
		// draw
		for (int x = x0; x <= x1; x++) 
		{
			if (steep) 
			{
				AddFillPoint(y, x);
			}
			else
			{
				AddFillPoint(x, y);
			}
			
			// This is the Bresenham error term. Each time it drops below zero, the minor axis
			// advances one step and dx is added back.
			error -= dy;
			if (error < 0) 
			{
				y += ystep;
				error += dx;
			}
		}
	}
	
	/// <summary>
	/// This is a midpoint circle outline using eight-way symmetry. It records only boundary points,
	/// and the row spans turn them into a filled disc.
	/// </summary>
	private void AddCircleToFillPoints(int x0, int y0, int Radius)
	{
		int f = 1-Radius; 
		int ddF_x = 1; 
		int ddF_y = -2 * Radius; 
		int x = 0; 
		int y = Radius; 
		
		//Put All points to the fill array.
		AddFillPoint(x0, y0 + Radius);     
		AddFillPoint(x0, y0 - Radius);     
		AddFillPoint(x0 - Radius, y0);     
		AddFillPoint(x0 + Radius, y0);
		
		while(x < y)
		{
			if(f >= 0) 
			{ 
				y--; 
				ddF_y += 2; 
				f += ddF_y; 
			} 
			
			x++; 
			ddF_x += 2; 
			f += ddF_x;   
			
			AddFillPoint(x0 - x, y0 + y);     
			AddFillPoint(x0 + x, y0 + y);     
			AddFillPoint(x0 - x, y0 - y);     
			AddFillPoint(x0 + x, y0 - y);     
			AddFillPoint(x0 - y, y0 - x);     
			AddFillPoint(x0 + y, y0 - x);     
			AddFillPoint(x0 - y, y0 + x);     
			AddFillPoint(x0 + y, y0 + x);   
		}
	}

	public void DrawCapsule(int x0, int y0, int x1, int y1, int Radius, Color32 DrawColor)
	{
		if(cGame.GameType == null || !cGame.GameType.IsPlaying)
			return;

		byte DrawColorIndex = GetColorIndex(DrawColor);

		ClearFillPoints();

		Vector3 PerpLn;
		int dx, dy;
		//Get Perpendicular Line to the main line.
		Vector3 Ln = new Vector3(-(y1-y0), x1-x0, 0);
		float BorderMultiplier = Radius;

		//Get normalized vector * Radius
		PerpLn = BorderMultiplier * Ln.normalized;
		
		//Draw both perpendiculares lines.
		dx = Mathf.FloorToInt(PerpLn.x);
		dy = Mathf.FloorToInt(PerpLn.y);
		AddLineToFillPoints(x0+dx, y0+dy, x1+dx, y1+dy);
		AddLineToFillPoints(x0-dx, y0-dy, x1-dx, y1-dy);

		//Draw border circles
		AddCircleToFillPoints(x0, y0, Radius);
		AddCircleToFillPoints(x1, y1, Radius);
		
		//Now fill the horizontal lines.
		int yMin = Mathf.Min(y0, y1) - Radius - 5;		//A little more just in case.
		if (yMin < 0) yMin = 0;
		int yMax = Mathf.Max(y0, y1) + Radius + 5;
		if (yMax > MapHeight) yMax = MapHeight;
		for (int y = yMin; y < yMax; ++y)
		{
			// Rows the outline never touched are left alone. Only min and max are kept per row, so
			// this fill suits shapes that are convex across each row.
			if (FillSpans[y, 1] < 0)
				continue;

			DrawHLine(Mathf.Clamp (FillSpans[y, 0], 0, MapWidth - 1), Mathf.Clamp (FillSpans[y, 1], 0, MapWidth - 1), y, DrawColor, DrawColorIndex );
		}
	}

	public void DrawSphere(int x0, int y0, int Radius, Color32 DrawColor, bool bForce = false)
	{	
		// bForce lets callers paint when no game is running.
		if(!bForce)
		{	
			if(cGame.GameType == null || !cGame.GameType.IsPlaying)
				return;
		}

		byte DrawColorIndex = GetColorIndex(DrawColor);
		
		ClearFillPoints();
				
		//Draw border circles
		AddCircleToFillPoints(x0, y0, Radius);
		
				
		//Now fill the horizontal lines.
		int yMin = y0 - Radius - 5;		//A little more just in case.
		if (yMin < 0) yMin = 0;
		int yMax = y0 + Radius + 5;
		if (yMax > MapHeight) yMax = MapHeight;
		for (int y = yMin; y < yMax; ++y)
		{
			if (FillSpans[y, 1] < 0)
				continue;
			
			DrawHLine(Mathf.Clamp (FillSpans[y, 0], 0, MapWidth - 1), Mathf.Clamp (FillSpans[y, 1], 0, MapWidth - 1), y, DrawColor, DrawColorIndex );
		}
	}
	
	public int GetColorIndex(int x, int y)
	{
		// Out-of-range coordinates are clamped to the nearest edge pixel.
		return ColorMap[ Mathf.Clamp(y, 0, MapHeight-1) * MapWidth + Mathf.Clamp(x, 0, MapWidth-1) ];
	}

	public int GetColorIndex(int ColorMapLocation)
	{
		// Unlike the coordinate overload, this does no bounds check.
		return ColorMap[ColorMapLocation];
	}

	public static byte GetColorIndex(Color32 c)
	{
		// Checks run in this order and the first match within tolerance wins. Anything unmatched
		// maps to 0, and a pixel drawn with it is counted as white.
		if(IsColor(c, Color_Red)) return 1;
		if(IsColor(c, Color_Green)) return 2;
		if(IsColor(c, Color_Blue)) return 3;
		if(IsColor(c, Color_Magenta)) return 4;
		if(IsColor(c, Color_Yellow)) return 5;
		if(IsColor(c, Color_Cyan)) return 6;
		if(IsColor(c, Color_Pink)) return 7;
		if(IsColor(c, Color_Orange)) return 8;

		return 0;
	}

	private static bool IsColor(Color32 c1, Color32 c2)
	{
		// Each RGB channel may differ by up to 5. Alpha is ignored.
		if (Mathf.Abs(c1.r - c2.r) > 5 ||
		    Mathf.Abs(c1.g - c2.g) > 5 ||
		    Mathf.Abs(c1.b - c2.b) > 5)
		{
			return false;
		}
		
		return true;
	}

	public static Color32 GetColorFromIndex(byte Index)
	{
		switch (Index)
		{
		case 1:
			return Color_Red;
		case 2:
			return Color_Green;
		case 3:
			return Color_Blue;
		case 4:
			return Color_Magenta;
		case 5:
			return Color_Yellow;
		case 6:
			return Color_Cyan;
		case 7:
			return Color_Pink;
		case 8:
			return Color_Orange;
		default:
			break;
		}
		
		return Color_White;
	}

	public static string GetNameColorFromIndex(int Index)
	{
		switch (Index)
		{
		case 1:
			return "RED";
		case 2:
			return "GREEN";
		case 3:
			return "BLUE";
		case 4:
			return "MAGENTA";
		case 5:
			return "YELLOW";
		case 6:
			return "CYAN";
		case 7:
			return "PINK";
		case 8:
			return "ORANGE";
		default:
			break;
		}
		
		return "WHITE";
	}

	public float GetColorCoveragePct(byte ColorIdx)
	{
		// This divides the count by 262144 pixels. A count of 65536 gives 0.25.
		return Mathf.Clamp01(GetColorCoverage(ColorIdx)/((float)MapWidth * MapHeight));
	}

	public static ePlayerMesh GetMeshOfColor(byte ColorIdx)
	{
		for(int i=0, imax = cSettings.PlayerDescriptors.Count; i<imax; ++i)
		{
			cPlayerDescriptor desc = cSettings.PlayerDescriptors[i];
			// The first active descriptor with this color wins. Roller is returned when none
			// match.
			if(desc.ColorIndex == ColorIdx && desc.bActive)
			{
				return desc.MeshType;
			}
		}

		return ePlayerMesh.Roller;
	}
	
	public static byte GetPlayerIndexOfColor(byte ColorIdx)
	{
		for(int i=0, imax = cSettings.PlayerDescriptors.Count; i<imax; ++i)
		{
			cPlayerDescriptor desc = cSettings.PlayerDescriptors[i];
			if(desc.ColorIndex == ColorIdx && desc.bActive)
			{
				return (byte)i;
			}
		}
		
		// byte.MaxValue signals that no active descriptor uses this color.
		return byte.MaxValue;
	}
	
	public static byte GetColorOfHuman()
	{
		for(int i=0, imax = cSettings.PlayerDescriptors.Count; i<imax; ++i)
		{
			cPlayerDescriptor desc = cSettings.PlayerDescriptors[i];
			if(desc.IsLocalHuman())
			{
				return desc.ColorIndex;
			}
		}
		
		return 0;
	}
	
	public static int GetIndexOfHuman(byte ColorIndex=0)
	{
		int c = cSettings.PlayerDescriptors.Count;
		for(int i=0; i<c; ++i)
		{
			cPlayerDescriptor desc = cSettings.PlayerDescriptors[i];
			// ColorIndex 0 matches any descriptor. Remote descriptors with an owner count as human
			// here.
			if(ColorIndex == 0 || desc.ColorIndex == ColorIndex)
			{
				if(desc.IsLocalHuman() || (desc.IsRemote() && desc.HasOwner()))
				{
					return i;
				}
			}
		}
		
		return -1;
	}

	public static int GetNumLocalHumans()
	{
		int num = 0;
		for(int i=0, imax = cSettings.PlayerDescriptors.Count; i<imax; ++i)
		{
			if(cSettings.PlayerDescriptors[i].IsLocalHuman())
			{
				num++;
			}
		}

		return num;
	}

	public static int GetScoreOfHuman(byte ColorIndex = 0)
	{
		int index = GetIndexOfHuman(ColorIndex);
		
		// A result of -1 means no human was found.
		if(index < 0)
			return -1;
		
		return cSettings.PlayerDescriptors[index].pPlayer.Score;
	}
	
	public static bool IsTheWinnerAHuman()
	{
		//First get the winner
		byte WinnerIndex = 0;
		float WinnerValue = 0.0f;
		float v;
		for(byte i=1; i<=8; ++i)
		{
			v = cGame.PaintMap.GetColorCoveragePct(i);
			// The strict comparison gives ties to the lower index. If all coverage is zero,
			// WinnerIndex stays 0.
			if(WinnerValue < v)
			{
				 WinnerValue = v;
				 WinnerIndex = i;
			}
		}

		int c=cSettings.PlayerDescriptors.Count;
		for(int i=0; i<c; ++i)
		{
			cPlayerDescriptor desc = cSettings.PlayerDescriptors[i];
			if(desc.ColorIndex == WinnerIndex)
			{
				if(desc.IsLocalHuman() || (desc.IsRemote() && desc.HasOwner()))
				{
					return true;
				}
			}
		}
		
		return false;
	}
}
