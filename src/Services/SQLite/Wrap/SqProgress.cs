/*
 * Saves progress counters as one encoded blob. Encode serializes the whole object to JSON with
 * Json.NET, which includes the public counter fields, and passes the bytes through SQLEncode into
 * data. Decode reverses this into a new SqProgress and leaves the current instance untouched.
 */
using Newtonsoft.Json;
using SQLite;
using System;

namespace Modules.App.Services.SQLite.Wrap
{
	public class SqProgress
	{
		[PrimaryKey]
		public int id { get; set; }

		public byte[] data { get; set; }

		public bool completeDreamLevel;

		public int numberOfActionTheNet;

		public int numberOfActionColorBomb;

		public int numberScoreInALevel;

		public int numberOfActionTheSnozzcumber;

		public int numberOfRemovedStone;

		public int numberOfActionTheFrobbscottle;

		public void Encode(SQLEncode encode)
		{
			// Cleared first so the JSON does not carry the previous blob, which would otherwise be
			// nested inside each new one; as a result, a decoded copy always has data null.
			this.data = null;
			string s = JsonConvert.SerializeObject(this);
			byte[] bytes = encode.ToByte(s);
			this.data = encode.Encode(bytes, bytes.Length);
		}

		public SqProgress Decode(SQLEncode decode)
		{
			// Null or empty data gives null, and a JSON parse failure also gives null.
			if (this.data == null || this.data.Length == 0)
			{
				return null;
			}
			byte[] src = decode.Decode(this.data, this.data.Length);
			string value = decode.ToString(src);
			SqProgress result;
			try
			{
				result = JsonConvert.DeserializeObject<SqProgress>(value);
			}
			catch (Exception )
			{
				result = null;
			}
			return result;
		}
	}
}
