/*
 * Pairs a numeric user id with a string viber_id in public fields.
 */
using UnityEngine;

namespace Modules.App.Services.Network.Data
{
	public class AcountConversion 
	{
		public int user_id;
		public string viber_id;
	}
}
