// Stands in for NGUI: the drawn widgets (UIRect, UIWidget, UILabel, UISprite, UITexture) and UIPanel, keeping their state.
using System.Text.RegularExpressions;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

	/// <summary>
	/// Width and height here take any value, even zero or negative; NGUI's UIWidget raises a value
	/// below minWidth or minHeight up to that minimum.
	/// </summary>
	public int width { get { return mWidth; } set { mWidth = value; } }

	public int height { get { return mHeight; } set { mHeight = value; } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public void SetDimensions(int w, int h)
	{
		mWidth = w;
		mHeight = h;
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }

	public int fontSize { get; set; } = 16;

	public int maxLineCount { get; set; }

	// No glyph layout here: the label's first link stands for the one under the touch.
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		Match m = Regex.Match(mText, @"\[url=([^\]]*)\]");
		return m.Success ? m.Groups[1].Value : null;
	}
}

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName = "";
	float mFillAmount = 1f;

	public UIAtlas atlas { get; set; }

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

	public bool isGray { get; private set; }

	public bool isBright { get; private set; }

	public void GrayScale(bool gray) { isGray = gray; }

	public void Bright(bool bright) { isBright = bright; }
}

public class UITexture : UIWidget
{
	[SerializeField] Material mMat;

	public Texture mainTexture { get; set; }

	public Material material { get { return mMat; } set { mMat = value; } }

	public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
}

public class UIPanel : UIRect
{
	float mAlpha = 1f;

	public Vector4 baseClipRegion { get; set; }

	public Vector2 clipOffset { get; set; }

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public void SetRect(float x, float y, float width, float height)
	{
		baseClipRegion = new Vector4(x + width * 0.5f, y + height * 0.5f, width, height);
	}

	public bool IsVisible(UIWidget w)
	{
		if (w == null || !w.enabled || !w.gameObject.activeInHierarchy || w.alpha < 0.001f) return false;
		Vector4 cr = baseClipRegion;
		if (cr.z <= 0f || cr.w <= 0f) return true;
		Vector3 p = transform.InverseTransformPoint(w.transform.position);
		return Mathf.Abs(p.x - cr.x - clipOffset.x) < (cr.z + w.width) * 0.5f && Mathf.Abs(p.y - cr.y - clipOffset.y) < (cr.w + w.height) * 0.5f;
	}
}
