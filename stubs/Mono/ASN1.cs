// Stand-in for the runtime's Mono.Security.ASN1, the DER reader that RSA.SimpleParseASN1 finds by
// name ("Mono.Security.ASN1") and uses through reflection: the constructor from DER bytes, Value
// and the indexer ("Item"). Compiled into the game's assembly so that Type.GetType finds it.
using System;
using System.Collections.Generic;

namespace Mono.Security
{
	public class ASN1
	{
		private byte tag;
		private byte[] content;
		private List<ASN1> elements;

		// Parses one DER element that fills the whole of data: its tag, its definite length (short
		// or long form) and its content. A constructed element (tag bit 0x20, as SEQUENCE 0x30 and
		// SET 0x31) has its content parsed into nested elements; a primitive one keeps its bytes.
		public ASN1(byte[] data)
		{
			if (data == null)
				throw new ArgumentNullException("data");

			int pos = 0;
			Decode(data, ref pos, data.Length);
			if (pos != data.Length)
				throw new FormatException("ASN1: " + (data.Length - pos) + " bytes after the element");
		}

		private ASN1(byte[] data, ref int pos, int end)
		{
			Decode(data, ref pos, end);
		}

		// The content bytes of the element.
		public byte[] Value
		{
			get { return content; }
		}

		// The nested element at index.
		public ASN1 this[int index]
		{
			get
			{
				if (index < 0 || index >= elements.Count)
					throw new ArgumentOutOfRangeException("index", "ASN1: element 0x" + tag.ToString("X2") + " has " + elements.Count + " nested elements, no element " + index);
				return elements[index];
			}
		}

		private void Decode(byte[] data, ref int pos, int end)
		{
			if (pos >= end)
				throw new FormatException("ASN1: no tag at offset " + pos);
			tag = data[pos++];
			if ((tag & 0x1F) == 0x1F)
				throw new FormatException("ASN1: multi-byte tag 0x" + tag.ToString("X2") + " is not supported");

			int length = DecodeLength(data, ref pos, end);
			if (length > end - pos)
				throw new FormatException("ASN1: element 0x" + tag.ToString("X2") + " needs " + length + " bytes, " + (end - pos) + " left");

			content = new byte[length];
			Array.Copy(data, pos, content, 0, length);

			elements = new List<ASN1>();
			if ((tag & 0x20) == 0x20)
			{
				int inner = pos;
				int innerEnd = pos + length;
				while (inner < innerEnd)
					elements.Add(new ASN1(data, ref inner, innerEnd));
			}
			pos += length;
		}

		private static int DecodeLength(byte[] data, ref int pos, int end)
		{
			if (pos >= end)
				throw new FormatException("ASN1: no length at offset " + pos);
			int first = data[pos++];
			if (first < 0x80)
				return first;
			if (first == 0x80)
				throw new FormatException("ASN1: indefinite length is not DER");

			int count = first & 0x7F;
			if (count > 4)
				throw new FormatException("ASN1: length of " + count + " bytes is too long");
			if (count > end - pos)
				throw new FormatException("ASN1: length runs past the data");

			long length = 0;
			for (int i = 0; i < count; i++)
				length = (length << 8) | data[pos++];
			if (length > int.MaxValue)
				throw new FormatException("ASN1: length " + length + " is too long");
			return (int)length;
		}
	}
}
