/*
 * Keeps an append-only file of length-prefixed JSON records under the persistent data path, and
 * Initialize must open it before any other call. Push wraps a payload in a BufferDataItem stamped
 * with the current Unix seconds and appends it. Read walks the file from the start and returns
 * every complete record, and ClearBuffer truncates the file. These three share one lock around the
 * stream.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Modules.App.Services.Client.Data;

namespace Modules.App.Services.Client
{
	public class OfflineBuffer
	{
		const string NameBufferData = "buffer";
		Stream _stream;

        public void Initialize()
		{
			var fullPath = Application.persistentDataPath + "/" + NameBufferData;
			_stream = new FileStream(fullPath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
		}

		public void Release()
		{
            _stream.Dispose();
		}

        /// <summary>
        /// Static, so every OfflineBuffer instance shares this lock even though each one has its
        /// own stream.
        /// </summary>
        static object _lock = new object();
        
		public void ClearBuffer()
		{
			lock (_lock)
			{
				_stream.SetLength(0);   
			}
		}

		public void Push(BufferDataType type, object data)
		{
			lock (_lock)
			{
				var timeStamp = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;

				var item = new BufferDataItem();
				item.type = type;
				item.unixTimestamp = timeStamp;
				item.data = JsonConvert.SerializeObject(data);

				PushData(item);
			}
		}

		void PushData(BufferDataItem item)
		{
			var json = JsonConvert.SerializeObject(item);
			var jsonBytes = System.Text.Encoding.UTF8.GetBytes(json);
			// The prefix is the 4-byte BitConverter form of the UTF-8 byte count, in machine byte
			// order; a 57-byte JSON is written as 57 followed by those 57 bytes.
			var lenBytes = BitConverter.GetBytes(jsonBytes.Length);

			var data = new List<byte>();
			data.AddRange(lenBytes);
			data.AddRange(jsonBytes);

			var write = data.ToArray();
			// Read leaves the position at the start, so without this seek a new record would
			// overwrite the first one.
			_stream.Seek(0, SeekOrigin.End);
			_stream.Write(write, 0, write.Length);
		}

		public List<BufferDataItem> Read()
		{
			lock (_lock)
			{
				var items = new List<BufferDataItem>();

				_stream.Seek(0, SeekOrigin.Begin);

				var buffLenBytes = new byte[4];//int
				// Stops when no whole length prefix or record can be read, as after a write that
				// was cut short; each record is read only by its stated length.
				while (_stream.Read(buffLenBytes, 0, buffLenBytes.Length) == buffLenBytes.Length)
				{
					var len = BitConverter.ToInt32(buffLenBytes, 0);
					var buffData = new byte[len];
					if (_stream.Read(buffData, 0, buffData.Length) < len)
						break;
					var json = System.Text.Encoding.UTF8.GetString(buffData, 0, buffData.Length);
					UnityEngine.Debug.Log(json);
					var item = JsonConvert.DeserializeObject<BufferDataItem>(json);
					items.Add(item);
				}
				// Rewinds the stream; Push seeks to the end on its own before writing.
				_stream.Seek(0, SeekOrigin.Begin);

				return items;    
			}
		}
	}
}
