/*
 * Writes JSON tokens in sequence to a TextWriter. A stack holds one flag per open container,
 * recording whether it already has an item, so commas go only between items; afterName lets the
 * value after a property name skip that step. With PrettyPrint each item starts on a new line
 * indented four spaces per level. Callers must balance start and end calls and give every object
 * value a name first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace LitJson
{
	/// <summary>
	/// JSON 텍스트를 차례로 써 나간다. 객체 안에서는 WritePropertyName 다음에 값을 쓴다.
	/// </summary>
	public class JsonWriter
	{
		private TextWriter		writer;
		/// <summary>
		/// Pushed false when a container opens and popped when it closes, so its depth equals the
		/// nesting level.
		/// </summary>
		private Stack<bool>		hasItem = new Stack<bool>();	// 현재 컨테이너에 이미 값이 있는지
		/// <summary>
		/// Set by WritePropertyName and cleared by the next value, which must not get a comma or a
		/// newline.
		/// </summary>
		private bool			afterName;
		private int				indent;

		public bool PrettyPrint { get; set; }

		public TextWriter TextWriter { get { return writer; } }

		public JsonWriter() : this(new StringBuilder()) { }

		public JsonWriter(StringBuilder sb) : this(new StringWriter(sb, CultureInfo.InvariantCulture)) { }

		public JsonWriter(TextWriter writer)
		{
			this.writer = writer;
		}

		public override string ToString()
		{
			// With the StringBuilder constructors this is the JSON written so far.
			return writer.ToString();
		}

		private void BeginValue()
		{
			if (afterName)
			{
				afterName = false;
				return;
			}
			// At top level the stack is empty and nothing is added. Inside a container the first
			// item flips the flag to true without a comma, and later items prepend one: for [1,2],
			// 1 sets the flag and 2 writes ','.
			if (hasItem.Count > 0)
			{
				if (hasItem.Peek())
					writer.Write(',');
				hasItem.Pop();
				hasItem.Push(true);
				NewLine();
			}
		}

		private void NewLine()
		{
			if (!PrettyPrint)
				return;
			writer.Write('\n');
			writer.Write(new string(' ', indent * 4));
		}

		public void WriteObjectStart()
		{
			BeginValue();
			writer.Write('{');
			hasItem.Push(false);
			// The indent is raised after the bracket so items sit one level deeper; EndContainer
			// lowers it before its newline, so the closing bracket lines up with the opener.
			indent++;
		}

		public void WriteObjectEnd()
		{
			EndContainer('}');
		}

		public void WriteArrayStart()
		{
			BeginValue();
			writer.Write('[');
			hasItem.Push(false);
			indent++;
		}

		public void WriteArrayEnd()
		{
			EndContainer(']');
		}

		private void EndContainer(char c)
		{
			bool any = hasItem.Pop();
			indent--;
			// An empty container closes on the same line, giving {} or [].
			if (any)
				NewLine();
			writer.Write(c);
		}

		public void WritePropertyName(string name)
		{
			BeginValue();
			WriteString(name);
			// Names go through the same escaping as string values.
			writer.Write(PrettyPrint ? ": " : ":");
			afterName = true;
		}

		public void Write(string str)
		{
			BeginValue();
			if (str == null)
				writer.Write("null");
			else
				WriteString(str);
		}

		public void Write(bool boolean)
		{
			BeginValue();
			writer.Write(boolean ? "true" : "false");
		}

		public void Write(int number)
		{
			BeginValue();
			writer.Write(number.ToString(CultureInfo.InvariantCulture));
		}

		public void Write(long number)
		{
			BeginValue();
			writer.Write(number.ToString(CultureInfo.InvariantCulture));
		}

		public void Write(ulong number)
		{
			BeginValue();
			writer.Write(number.ToString(CultureInfo.InvariantCulture));
		}

		public void Write(decimal number)
		{
			BeginValue();
			writer.Write(number.ToString(CultureInfo.InvariantCulture));
		}

		public void Write(float number)
		{
			BeginValue();
			WriteReal(number.ToString("R", CultureInfo.InvariantCulture), double.IsNaN(number) || double.IsInfinity(number));
		}

		public void Write(double number)
		{
			BeginValue();
			WriteReal(number.ToString("R", CultureInfo.InvariantCulture), double.IsNaN(number) || double.IsInfinity(number));
		}

		/// <summary>
		/// 실수는 항상 소수점이나 지수를 붙여 정수와 구분되게 쓴다. NaN/무한대는 0.0 으로 쓴다.
		/// </summary>
		private void WriteReal(string text, bool invalid)
		{
			// e.g. 3.0 prints as "3" and becomes "3.0", 1E+20 stays as printed, and NaN or
			// infinity becomes "0.0" so the output stays valid JSON.
			if (invalid)
				text = "0.0";
			else if (text.IndexOf('.') < 0 && text.IndexOf('E') < 0)
				text += ".0";
			writer.Write(text);
		}

		private void WriteString(string str)
		{
			writer.Write('"');
			foreach (char c in str)
			{
				switch (c)
				{
					case '"': writer.Write("\\\""); break;
					case '\\': writer.Write("\\\\"); break;
					case '\n': writer.Write("\\n"); break;
					case '\r': writer.Write("\\r"); break;
					case '\t': writer.Write("\\t"); break;
					case '\b': writer.Write("\\b"); break;
					case '\f': writer.Write("\\f"); break;
					default:
						if (c < 0x20)
							writer.Write("\\u" + ((int)c).ToString("x4"));
						else
							writer.Write(c);
						break;
				}
			}
			writer.Write('"');
		}
	}
}
