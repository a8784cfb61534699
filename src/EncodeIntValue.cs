/**
 * Int数值防加速器代码
 */
public class EncodeIntValue
{
	private int m_intValue;
	private int Code = Global.CHEAT_CODE_NONE;

	/// <summary>
	/// Leaves m_intValue at 0 and Code at CHEAT_CODE_NONE, and IntValue decodes with that code.
	/// </summary>
	public EncodeIntValue() { }

	// 应用自身的初始化
	public EncodeIntValue(int val)
	{
		// Stores the value offset by Global.UnCheatCode and sets Code so that IntValue decodes the
		// offset form.
		m_intValue = val + Global.UnCheatCode;

		Code = Global.CHEAT_CODE_LEFT;
	}

	// 应用对象的用法
	public int IntValue
	{
		get { return GlobalFunction.DecodeInt(m_intValue, Code); }
		set { m_intValue = GlobalFunction.EncodeInt(value, ref Code); }
	}
}
