// Part of the replacement of the SmartFox 2X client API: the typed ordered list.
using System.Collections;
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
	public interface ISFSArray : IEnumerable
	{
		int Size();
		int Count { get; }
		void AddSFSObject(ISFSObject value);
		ISFSObject GetSFSObject(int index);
		void RemoveElementAt(int index);
	}

	/// <summary>
	/// Elements keep their order; an index outside the list throws ArgumentOutOfRangeException.
	/// Enumerating gives the elements themselves.
	/// </summary>
	public class SFSArray : ISFSArray
	{
		private readonly List<object> data = new List<object>();

		public static SFSArray NewInstance()
		{
			return new SFSArray();
		}

		public int Size()
		{
			return data.Count;
		}

		public int Count
		{
			get { return data.Count; }
		}

		public void AddSFSObject(ISFSObject value)
		{
			data.Add(value);
		}

		public ISFSObject GetSFSObject(int index)
		{
			return (ISFSObject)data[index];
		}

		public void RemoveElementAt(int index)
		{
			data.RemoveAt(index);
		}

		public IEnumerator GetEnumerator()
		{
			return data.GetEnumerator();
		}
	}
}
