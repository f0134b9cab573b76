// Stand-in for the NGUI plug-in: widgets (UIWidget, UISprite, UILabel, UITexture), atlases, fonts, panels and anchors.
// Widgets keep their values; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	protected Color mColor = Color.white;
	protected Pivot mPivot = Pivot.Center;
	protected int mWidth = 100;
	protected int mHeight = 100;
	protected int mDepth;
	protected Material mMat;
	protected Shader mShader;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public int width { get { return mWidth; } set { mWidth = Math.Max(2, value); } }
	public int height { get { return mHeight; } set { mHeight = Math.Max(2, value); } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
	public virtual Vector4 border { get { return Vector4.zero; } set { } }
	/// <summary>
	/// Assigning mainTexture on a plain widget is silently ignored in this stub. NGUI's base
	/// UIWidget throws NotImplementedException from this setter, and only subclasses such as
	/// UITexture accept a texture.
	/// </summary>
	public virtual Texture mainTexture { get { return mMat != null ? mMat.mainTexture : null; } set { } }
	public virtual Material material { get { return mMat; } set { mMat = value; } }
	public virtual Shader shader { get { return mShader; } set { mShader = value; } }
	public Transform cachedTransform { get { return transform; } }
	public GameObject cachedGameObject { get { return gameObject; } }

	/// <summary>
	/// This stub only rounds the local x and y. NGUI's UIWidget also rounds z and resets the local
	/// scale to the signs of its x and y, with z set to 1.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}

	/// Fits the BoxCollider on the same object to the widget's rectangle.
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		Vector2 o = PivotOffset(mPivot);
		box.center = new Vector3((0.5f - o.x) * mWidth, (0.5f - o.y) * mHeight, box.center.z);
		box.size = new Vector3(mWidth, mHeight, box.size.z);
	}

	// Where the pivot lies within the rectangle, (0,0) bottom-left to (1,1) top-right.
	public static Vector2 PivotOffset(Pivot p)
	{
		int i = (int)p;
		return new Vector2((i % 3) * 0.5f, 1f - (i / 3) * 0.5f);
	}
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	public Type type = Type.Simple;
	public FillDirection fillDirection = FillDirection.Radial360;
	public Flip flip = Flip.Nothing;
	public bool invert;
	protected float mFillAmount = 1f;
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISpriteData
{
	public string name = "Sprite";
	public int x, y, width, height;
	public int borderLeft, borderRight, borderTop, borderBottom;
}

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	public Texture texture { get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; } }
	public UISpriteData GetSprite(string name) { return spriteList.Find(s => s.name == name); }
}

public class UISprite : UIBasicSprite
{
	UIAtlas mAtlas;
	string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }
	public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : mMat; } set { mMat = value; } }
	public override Texture mainTexture { get { return material != null ? material.mainTexture : null; } set { } }
	public override Vector4 border
	{
		get
		{
			UISpriteData sp = GetAtlasSprite();
			return sp == null ? Vector4.zero : new Vector4(sp.borderLeft, sp.borderBottom, sp.borderRight, sp.borderTop);
		}
		set { }
	}

	// Pixel-perfect size is the sprite's own size in the atlas.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sp = GetAtlasSprite();
		if (sp != null && type != Type.Sliced && type != Type.Tiled) { width = sp.width; height = sp.height; }
	}
}

public class UITexture : UIBasicSprite
{
	Texture mTexture;
	Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public override Texture mainTexture { get { return mTexture != null ? mTexture : base.mainTexture; } set { mTexture = value; } }
	public Rect uvRect { get { return mRect; } set { mRect = value; } }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture tex = mainTexture;
		if (tex != null) { width = Mathf.RoundToInt(tex.width * mRect.width); height = Mathf.RoundToInt(tex.height * mRect.height); }
	}
}

public class UIFont : MonoBehaviour
{
	public int defaultSize = 16;
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	string mText = "";
	public UIFont bitmapFont;
	public int fontSize = 16;
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = Vector2.one;
	public Overflow overflowMethod = Overflow.ShrinkContent;
	public int maxLineCount;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

	public string text { get { return mText; } set { mText = value ?? ""; } }

	/// The link ([url=...]) under a world position; with no layout, the first link in the text is taken.
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		int s = mText.IndexOf("[url=", StringComparison.Ordinal);
		if (s < 0) return null;
		int e = mText.IndexOf(']', s);
		return e < 0 ? null : mText.Substring(s + 5, e - s - 5);
	}
}

public class UIDrawCall : MonoBehaviour
{
	/// <summary>
	/// This stub has an empty body and releases nothing. NGUI destroys the draw calls it keeps in
	/// its inactive list.
	/// </summary>
	public static void ReleaseInactive() { }
}

public class UIPanel : MonoBehaviour
{
	public enum Clipping { None, TextureMask, AlphaClip, SoftClip, ConstrainButDontClip }

	public Clipping clipping = Clipping.None;
	float mAlpha = 1f;
	int mDepth;
	Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	Vector2 mClipOffset = Vector2.zero;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }
	public delegate void OnClippingMoved(UIPanel panel);
	public OnClippingMoved onClipMove;
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; if (onClipMove != null) onClipMove(this); } }
	/// Clip rectangle as centre x, y and size z (width), w (height), relative to the panel.
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
	public Vector4 finalClipRegion
	{
		get
		{
			if (clipping == Clipping.None) return new Vector4(0f, 0f, Screen.width, Screen.height);
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}
	public float width { get { return finalClipRegion.z; } }
	public float height { get { return finalClipRegion.w; } }

	/// Offset that would bring the [min, max] area back inside the clip rectangle.
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
		return new Vector3(Constrain(min.x, max.x, cr.x - hx, cr.x + hx), Constrain(min.y, max.y, cr.y - hy, cr.y + hy), 0f);
	}

	static float Constrain(float min, float max, float areaMin, float areaMax)
	{
		if (max - min > areaMax - areaMin) return areaMax - max > 0f ? areaMax - max : (areaMin - min < 0f ? areaMin - min : 0f);
		if (min < areaMin) return areaMin - min;
		if (max > areaMax) return areaMax - max;
		return 0f;
	}
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;
	public Vector2 pixelOffset = Vector2.zero;
}

public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
}

public static class NGUIText
{
	/// Removes [..] colour and style symbols from the text.
	public static string StripSymbols(string text)
	{
		if (text == null) return null;
		var sb = new System.Text.StringBuilder();
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] == '[')
			{
				int e = text.IndexOf(']', i);
				if (e > i && IsSymbol(text.Substring(i + 1, e - i - 1))) { i = e; continue; }
			}
			sb.Append(text[i]);
		}
		return sb.ToString();
	}

	static bool IsSymbol(string s)
	{
		if (s == "-" || s == "b" || s == "/b" || s == "i" || s == "/i" || s == "u" || s == "/u" || s == "s" || s == "/s" || s == "sub" || s == "/sub" || s == "sup" || s == "/sup" || s == "/url" || s == "c" || s == "/c") return true;
		if (s.StartsWith("url=")) return true;
		if (s.Length != 6 && s.Length != 8) return false;
		foreach (char c in s) if (!Uri.IsHexDigit(c)) return false;
		return true;
	}

	/// Printed size in units of the font size: one unit per line, half a unit per character (a fixed-width estimate).
	public static Vector2 CalculatePrintedSize(string text)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		string[] lines = StripSymbols(text).Split('\n');
		int longest = 0;
		foreach (string l in lines) longest = Math.Max(longest, l.Length);
		return new Vector2(longest * 0.5f, lines.Length);
	}
}
