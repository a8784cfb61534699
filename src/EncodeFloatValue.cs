/**
 * Float counterpart of EncodeIntValue: keeps a value encoded in memory against speed hacks.
 */
public class EncodeFloatValue
{
	/// <summary>
	/// Holds the encoded form, never the plain value; read and write through FloatValue only.
	/// </summary>
	private float m_floatValue;
	private float Code = Global.CHEAT_CODE_NONE;

	public EncodeFloatValue() { }

	public float FloatValue
	{
		get { return GlobalFunction.DecodeFloat(m_floatValue, Code); }
		// EncodeFloat may change Code, so value and code are always written together.
		set { m_floatValue = GlobalFunction.EncodeFloat(value, ref Code); }
	}
}
