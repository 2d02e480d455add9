// Stand-in for the NGUI plug-in: the sprite atlas, its sprite data and the UV-to-pixel conversion.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public void SortAlphabetically() { spriteList.Sort((a, b) => string.CompareOrdinal(a.name, b.name)); }
	public void MarkAsChanged() { }
}

public class UISpriteData
{
	public string name;
	public int x, y, width, height;
	public int paddingLeft, paddingRight, paddingTop, paddingBottom;

	public void SetPadding(int left, int bottom, int right, int top)
	{
		paddingLeft = left; paddingBottom = bottom; paddingRight = right; paddingTop = top;
	}

	public void CopyFrom(UISpriteData sd)
	{
		name = sd.name;
		x = sd.x; y = sd.y; width = sd.width; height = sd.height;
		paddingLeft = sd.paddingLeft; paddingRight = sd.paddingRight; paddingTop = sd.paddingTop; paddingBottom = sd.paddingBottom;
	}
}

public static class NGUIMath
{
	// UV rect (0..1, bottom-left origin) to a pixel rect with NGUI's top-left origin.
	public static Rect ConvertToPixels(Rect rect, int width, int height, bool round)
	{
		float x = rect.x * width, y = (1f - rect.yMax) * height, w = rect.width * width, h = rect.height * height;
		if (round) { x = Mathf.Round(x); y = Mathf.Round(y); w = Mathf.Round(w); h = Mathf.Round(h); }
		return new Rect(x, y, w, h);
	}
}
