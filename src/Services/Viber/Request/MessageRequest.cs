using System.Collections.Generic;
using Modules.App.Services.Viber.Type;

namespace Modules.App.Services.Viber.Request
{
	/// <summary>
	/// Request body of a message to a friend; the lowercase field names form the serialized keys.
	/// The parts are kept in the order they are added, each as {"type": kind, "value": content}.
	/// </summary>
	public class MessageRequest
	{
		public string token;
		public string dest;
		public string tag;
		public int seq;
		public MessageType type;
		public List<Dictionary<string, string>> messages = new List<Dictionary<string, string>>();

		public MessageRequest() { }

		public void AddTextMessage(string text)
		{
			AddMessage("text", text);
		}

		/// <summary>
		/// The image is given by its URL.
		/// </summary>
		public void AddImageMessage(string imageUrl)
		{
			AddMessage("image", imageUrl);
		}

		public void AddCaptionMessage(string caption)
		{
			AddMessage("caption", caption);
		}

		/// <summary>
		/// The link that opens when the message is tapped, e.g. the app's own scheme.
		/// </summary>
		public void AddActionMessage(string actionUrl)
		{
			AddMessage("action", actionUrl);
		}

		private void AddMessage(string kind, string content)
		{
			messages.Add(new Dictionary<string, string> { { "type", kind }, { "value", content } });
		}
	}
}
