/*
 * Enum of JSON token kinds: object and array bounds, property names, int, long, double, string,
 * boolean and null.
 */
using System;

namespace LitJson
{

public enum JsonToken {
	None,

	ObjectStart,
	PropertyName,
	ObjectEnd,

	ArrayStart,
	ArrayEnd,

	Int,
	Long,
	Double,

	String,

	Boolean,
	Null
}
}
