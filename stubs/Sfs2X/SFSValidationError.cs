// Part of the replacement of the SmartFox 2X client API: the error thrown for an incomplete request.
using System;

namespace Sfs2X.Exceptions
{
	public class SFSValidationError : Exception
	{
		public SFSValidationError(string message) : base(message)
		{
		}
	}
}
