// Part of the replacement of NGUI.

/// <summary>
/// A sprite drawn as nine slices, so it stretches without distorting its border.
/// </summary>
public class UISlicedSprite : UISprite
{
}
