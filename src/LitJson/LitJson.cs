/*
 * Declares LitJson's value kinds, parser grammar tokens, per-member reflection metadata and the
 * wrapper factory delegate.
 */
using System;
using System.Reflection;


namespace LitJson
{
	public enum JsonType {
        None,

        Object,
        Array,
        String,
        Int,
        Long,
        Double,
        Boolean
    }

	internal enum ParserToken
	{
		/// <summary>
		/// Starting at 65536 keeps every token above the 16-bit char range, so tokens and
		/// characters can share one int space.
		/// </summary>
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
	
	internal struct PropertyMetadata
	{
		public MemberInfo Info;
		public bool       IsField;
		public Type       Type;
	}
	
	public delegate IJsonWrapper WrapperFactory ();
}
