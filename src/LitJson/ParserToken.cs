/*
 * Internal parser symbols numbered from 65536, above every UTF-16 char value, each later member
 * one higher.
 */
using System;

namespace LitJson {

	internal enum ParserToken {
		None = 65536,

		Number,
		True,
		False,
		Null,
		CharSeq,
		Char,

		Text,
		Object,
		ObjectPrime,
		Pair,
		PairRest,
		Array,
		ArrayPrime,
		Value,
		ValueRest,
		String,

		End,

		Epsilon
	}
}
