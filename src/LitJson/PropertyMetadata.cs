/*
 * Holds a reflected member, a flag marking whether it is a field, and a Type.
 */
using System.Reflection;
using System;

namespace LitJson {

internal	struct PropertyMetadata
	{
		public MemberInfo Info;
		public bool       IsField;
		public Type       Type;
	}
}
