// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// A widget showing text. Nothing is drawn; the size of the text is measured in font units (the
/// transform's scale is the font size in pixels): a full-width (CJK) character is one unit wide, any
/// other half a unit, each line one unit high, and lines wrap at lineWidth pixels when it is set.
/// </summary>
public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Outline,
	}

	[SerializeField] string mText = string.Empty;
	[SerializeField] string mString;

	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	/// <summary>
	/// Width in pixels at which lines wrap; 0 for no wrapping.
	/// </summary>
	public int lineWidth = 0;
	/// <summary>
	/// Whether [RRGGBB] and [-] colour codes in the text are read as codes (and take no room).
	/// </summary>
	public bool supportEncoding = true;
	public UIFont.SymbolStyle symbolStyle = UIFont.SymbolStyle.Uncolored;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? string.Empty;
			if (mString == null && mText.Length > 0) mString = mText;
		}
	}

	/// <summary>
	/// The text the label was made with (the first text it was given), which callers use as the
	/// format for the text they show.
	/// </summary>
	public string GetString()
	{
		return mString ?? mText;
	}

	public override Vector2 relativeSize
	{
		get
		{
			string s = supportEncoding ? NGUITools.StripSymbols(mText) : mText;
			if (s.Length == 0) return Vector2.zero;
			float fontSize = cachedTransform.localScale.x;
			float wrap = (lineWidth > 0 && fontSize > 0f) ? lineWidth / fontSize : float.MaxValue;

			float width = 0f;
			float line = 0f;
			int lines = 1;
			foreach (char c in s)
			{
				if (c == '\n')
				{
					lines++;
					line = 0f;
					continue;
				}
				float w = c < 0x2E80 ? 0.5f : 1f;
				if (line > 0f && line + w > wrap)
				{
					lines++;
					line = 0f;
				}
				line += w;
				if (line > width) width = line;
			}
			return new Vector2(width, lines);
		}
	}

	/// <summary>
	/// The size of the text in pixels (relativeSize times the scale).
	/// </summary>
	public Vector2 GetTextSize()
	{
		Vector2 size = relativeSize;
		Vector3 scale = cachedTransform.localScale;
		return new Vector2(size.x * scale.x, size.y * scale.y);
	}
}
