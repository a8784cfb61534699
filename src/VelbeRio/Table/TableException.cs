using System;

namespace VelbeRio.Table
{
	/// <summary>
	/// Raised by the table loaders when a file cannot be read or a row is too short.
	/// </summary>
	public class TableException : Exception
	{
		public TableException(string message) : base(message)
		{
		}

		/// <summary>
		/// Builds the exception with the formatted message; callers throw what it returns.
		/// </summary>
		public static TableException ErrorReader(string format, params object[] args)
		{
			return new TableException(string.Format(format, args));
		}
	}
}
