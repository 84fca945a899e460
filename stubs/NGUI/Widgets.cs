// Stand-in for NGUI 3.x's widgets and panel (UIWidget, UILabel, UISprite, UITexture, UIPanel, UIDrawCall): they keep
// what the game sets and reads back (text, sprite name, fill, size, depth, color and alpha, texture, clipping); nothing
// is drawn, so no draw call ever exists. State lives in serialized fields, so Instantiate copies it; a view file sets
// it through the property names (text=, spriteName=, fillAmount=, width=, height=, depth=, color=, alpha=, mainTexture=).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100, mHeight = 100, mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
	/// <summary>Nothing is drawn, so a widget never has a draw call.</summary>
	public UIDrawCall drawCall { get { return null; } }
}

/// <summary>The batch NGUI draws widgets with; never created here (nothing renders).</summary>
public class UIDrawCall : MonoBehaviour
{
	public int renderQueue;
}

public class UILabel : UIWidget
{
	[SerializeField] protected string mText = "";
	[SerializeField] protected Color mEffectColor = Color.black;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
}

public class UISprite : UIWidget
{
	[SerializeField] protected string mSpriteName = "";
	[SerializeField] protected float mFillAmount = 1f;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	[SerializeField] protected Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] protected float mAlpha = 1f;
	[SerializeField] protected int mDepth;
	[SerializeField] protected Vector4 mClipRange;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	/// <summary>The clipping rectangle: center x, y, then size x, y.</summary>
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
}
