using UnityEngine;

/// <summary>
/// Tiled sprite work well for repeatable textures such as floors, walls, and the like.
/// </summary>

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	/// <summary>
	/// Always reports Tiled, whatever type the base sprite reports.
	/// </summary>
	override public UISprite.Type type
	{
		get
		{
			return UISprite.Type.Tiled;
		}
	}
}
