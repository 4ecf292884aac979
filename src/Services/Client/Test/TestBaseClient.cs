/*
 * Unity test component with UI fields for a profile. Start replaces BaseClient with a new
 * ClientService and initializes it, which takes the AppContext singleton and subscribes to its
 * pause and connection signals.
 */
using UnityEngine;
using UnityEngine.UI;
using Modules.App.Services.Network;
using Modules.App.Services.Network.Data;
using Modules.App.Services.Client;

namespace Modules.App.Services.Client.Test
{
	public class TestBaseClient : MonoBehaviour
	{
		public ClientService BaseClient;
		public NetworkService NetworkService;

		public Text Lifes;
		public Text Coins;
		public Text SocialPoint;
		public Text HasHookLife;
		public Text Timer;

		public InputField NumberLevel;
		public InputField ScoreLevel;

        void Start()
		{
			BaseClient = new ClientService();
			BaseClient.Initialize();
			UpdateProfile();
		}

        void Update()
		{
		
		}

		void UpdateProfile() 
		{
		}

		public void TakeLife(bool value) 
		{
			BaseClient.TakeLife (value);
			UpdateProfile ();
		}

		public void AddLife() 
		{
				UpdateProfile ();
		}

		public void RemoveLife() 
		{
				UpdateProfile ();
		}

		public void SetLevelProgress() 
		{
		}
		
		/// <summary>
		/// Null or empty text gives 0; other non-numeric text makes int.Parse throw.
		/// </summary>
		private int parseInt(string value) 
		{
			if (string.IsNullOrEmpty (value)) 
			{
				return 0;
			}
			return int.Parse (value);
		}
	}
}
