/// <summary>
/// One entry of an effect sequence row, counted down and spawned by EffectCreater.
/// </summary>
public class EffectParam
{
	// 1-based position of the entry in the table row.
	public int index;
	public int effectId;
	// Seconds left before the effect is created.
	public float delayTime;
	// index of an earlier entry whose effect this one is created on; otherwise the creater.
	public int targetIndex;
	public int operaterId;
	public bool isCreate;
}
