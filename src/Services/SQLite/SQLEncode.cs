using System;
using System.Text;

namespace Modules.App.Services.SQLite
{
	/// <summary>
	/// Turns a save row's JSON into the bytes kept in its data column and back: UTF-8 text,
	/// stored as Base64. Decode(Encode(x)) gives x again.
	/// </summary>
	public class SQLEncode
	{
		public SQLEncode() { }

		public byte[] ToByte(string value)
		{
			return Encoding.UTF8.GetBytes(value);
		}

		public string ToString(byte[] value)
		{
			return Encoding.UTF8.GetString(value);
		}

		/// <summary>
		/// Encodes the first length bytes.
		/// </summary>
		public byte[] Encode(byte[] data, int length)
		{
			return Encoding.ASCII.GetBytes(Convert.ToBase64String(data, 0, length));
		}

		/// <summary>
		/// Decodes the first length bytes of what Encode returned.
		/// </summary>
		public byte[] Decode(byte[] data, int length)
		{
			return Convert.FromBase64String(Encoding.ASCII.GetString(data, 0, length));
		}
	}
}
