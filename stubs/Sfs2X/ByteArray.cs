// Part of the replacement of the SmartFox 2X client API: the byte buffer that SFSObject carries.
namespace Sfs2X.Util
{
	public class ByteArray
	{
		public byte[] Bytes { get; set; }

		public ByteArray()
		{
			Bytes = new byte[0];
		}
	}
}
