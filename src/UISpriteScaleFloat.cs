/*
 * Keeps a UISprite's scale in step with either a factor of its pixel-perfect size or a target
 * width scale. It runs in the editor too, so inspector edits take effect at once. Each Update runs
 * both handlers: the one for the active ScaleType rescales when NeedScale sees a change, and the
 * other copies the remembered value back into its field. After rescaling, the stored name, factor
 * and width are updated to match, so nothing is repeated until something changes again.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
[ExecuteInEditMode]
public class UISpriteScaleFloat : MonoBehaviour
{
    public enum ScaleType
    {
        Factor = 0,
        Width = 1,
    }

    public ScaleType scaleType;
    public float scaleFactor = 1.0f;
    public float widthScale;

    private UISprite uiSprite;
    private string oldSpriteName = string.Empty;
    /// <summary>
    /// Starting this at 0 means any positive scaleFactor counts as changed, so Factor mode rescales
    /// on the first Update.
    /// </summary>
    private float oldScaleFactor;
    private float oldWidthScale;

    private void Awake()
    {
        uiSprite = this.GetComponent<UISprite>();
        oldSpriteName = string.Empty;
        oldScaleFactor = 0.0f;
        oldWidthScale = 0.0f;
    }

    private void Update()
    {
        if (uiSprite != null)
        {
            ProcessFactor();

            ProcessWidth();
        }
    }

    /// <summary>
    /// Negative widthScale means "use the current x scale". MakePixelPerfect resets the scale to
    /// native size first, so the factor is measured from there. For example, a native x of 80 and a
    /// widthScale of 120 give scaleFactor 1.5 and a new x of 120.
    /// </summary>
    void ProcessWidth()
    {
        switch (scaleType)
        {
            case ScaleType.Width:
                {
                    widthScale = widthScale < 0.0f ? this.uiSprite.cachedTransform.localScale.x : widthScale;
                    if (NeedScale() && this.uiSprite != null)
                    {
                        uiSprite.MakePixelPerfect();
                        scaleFactor = widthScale / this.uiSprite.cachedTransform.localScale.x;
                        var localScale = this.uiSprite.cachedTransform.localScale * (widthScale / this.uiSprite.cachedTransform.localScale.x);
                        ScaleSprite(localScale);
                        oldSpriteName = uiSprite.spriteName;
                        oldWidthScale = widthScale;
                        oldScaleFactor = scaleFactor;
                    }
                }
                break;
            default:
                {
                    // Outside Width mode the field is put back to the last applied width, so
                    // inspector edits to it are undone.
                    widthScale = oldWidthScale;
                }
                break;
        }
    }

    /// <summary>
    /// Negative factors are clamped to 0. The sprite is reset to pixel-perfect size and then
    /// multiplied, so a 64-unit native scale with factor 1.5 becomes 96. The resulting x is copied
    /// into widthScale, so switching to Width mode keeps the current size.
    /// </summary>
    void ProcessFactor()
    {
        switch (scaleType)
        {
            case ScaleType.Factor:
                {
                    scaleFactor = scaleFactor < 0.0f ? 0.0f : scaleFactor;
                    if (NeedScale() && this.uiSprite != null)
                    {
                        this.uiSprite.MakePixelPerfect();
                        var localScale = this.uiSprite.cachedTransform.localScale * scaleFactor;
                        ScaleSprite(localScale);
                        oldSpriteName = this.uiSprite.spriteName;
                        oldScaleFactor = scaleFactor;
                        widthScale = this.uiSprite.cachedTransform.localScale.x;
                        oldWidthScale = widthScale;
                    }
                }
                break;
            default:
                {
                    // Outside Factor mode the factor is restored to the last applied one.
                    // ProcessWidth may then overwrite it after it rescales.
                    scaleFactor = oldScaleFactor;
                }
                break;
        }
    }

    bool NeedScale()
    {
        switch (scaleType)
        {
            case ScaleType.Factor:
                {
                    return Mathf.Abs(scaleFactor - oldScaleFactor) > float.Epsilon || !oldSpriteName.Equals(uiSprite.spriteName);
                }
            case ScaleType.Width:
                {
                    // After a Width rescale the x scale equals widthScale, so this stays false
                    // until either value or the sprite name changes.
                    return Mathf.Abs(uiSprite.cachedTransform.localScale.x - widthScale) > float.Epsilon || !oldSpriteName.Equals(uiSprite.spriteName);
                }
            default:
                break;
        }

        return false;
    }

    /// <summary>
    /// Keeps the current z scale and replaces only x and y.
    /// </summary>
    void ScaleSprite(Vector3 _newScale)
    {
        _newScale.z = this.uiSprite.cachedTransform.localScale.z;
        this.uiSprite.cachedTransform.localScale = _newScale;
    }
}
