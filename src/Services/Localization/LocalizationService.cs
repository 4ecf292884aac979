/*
 * Turns text keys into display strings through the I2 Localization library and maps loading
 * statuses to their popup text keys. The static members only forward to LocalizationSupport, so
 * callers can reach the right-to-left and name checks through this class. Get and
 * GetLoadingStatusKey need a service instance.
 */
using Modules.App.Services.Base;
using UnityEngine;
using I2.Loc;

namespace Modules.App.Services.Localization
{
	public class LocalizationService : ServiceBase
	{
		#region ServiceBase overrides

		/// <summary>
		/// Adds no work of its own beyond the base call.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
		}

		#endregion

		#region Constants

		private const string DefaultLanguage = "en";
		/// <summary>
		/// Get returns this whenever the lookup yields null or empty text, so a label never
		/// receives null.
		/// </summary>
		private const string NoText = "NO_TEXT";

		#endregion

		#region LocalizationSupport

		/// <summary>
		/// These four wrappers pass their arguments straight through, so a null name reaches
		/// LocalizationSupport unchanged.
		/// </summary>
		public static bool IsRTL(string lang)
		{
			return LocalizationSupport.IsRTL(lang);
		}
		          
		public static bool IsRTLName(string name)
		{
			return LocalizationSupport.IsRTLName(name);
		}
		
		public static bool IsSupportedName(string name)
		{
			return LocalizationSupport.IsSupportedName(name);
		}

		public static string ReverseName(string name, bool isRTL)
		{
			return LocalizationSupport.ReverseName(name, isRTL);
		}

		#endregion

		/// <summary>
		/// Looks the key up through ScriptLocalization.Get. For example, a key that yields no text
		/// returns NO_TEXT, never null or empty.
		/// </summary>
		public string Get(string key)
		{
			string value = I2.Loc.ScriptLocalization.Get(key);

			return string.IsNullOrEmpty(value) == false ? value : NoText;
		}

		/// <summary>
		/// Returns a key, not display text; pass the result to Get to obtain the string. Any status
		/// the switch does not name falls back to the default key.
		/// </summary>
		public string GetLoadingStatusKey(Modules.App.Models.LoadingStatusType loadingStatusType)
		{
			string resultKey = Modules.App.Services.Const.AppTexts.LoadingPopup_Desc_Default;

			switch(loadingStatusType)
			{
				case Modules.App.Models.LoadingStatusType.CheckViberApplication:
					resultKey = Modules.App.Services.Const.AppTexts.LoadingPopup_Desc_CheckViberApplication;
					break;

				case Modules.App.Models.LoadingStatusType.ConnectToViber:
					resultKey = Modules.App.Services.Const.AppTexts.LoadingPopup_Desc_ConnectToViber;
                    break;

				case Modules.App.Models.LoadingStatusType.GetViberToken:
					resultKey = Modules.App.Services.Const.AppTexts.LoadingPopup_Desc_GetViberToken;
					break;

				case Modules.App.Models.LoadingStatusType.GetPlayerProfile:
					resultKey = Modules.App.Services.Const.AppTexts.LoadingPopup_Desc_GetPlayerProfile;
					break;

				case Modules.App.Models.LoadingStatusType.GetFriendsProfiles:
					resultKey = Modules.App.Services.Const.AppTexts.LoadingPopup_Desc_GetFriendsProfiles;
					break;

				case Modules.App.Models.LoadingStatusType.ConnectToServer:
					resultKey = Modules.App.Services.Const.AppTexts.LoadingPopup_Desc_ConnectToServer;
					break;

				case Modules.App.Models.LoadingStatusType.ServerRegistration:
					resultKey = Modules.App.Services.Const.AppTexts.LoadingPopup_Desc_ServerRegistration;
					break;

				case Modules.App.Models.LoadingStatusType.ViberLogin:
					resultKey = Modules.App.Services.Const.AppTexts.LoadingPopup_Desc_ViberLogin;
					break;

				case Modules.App.Models.LoadingStatusType.ServerFriendsRegistration:
					resultKey = Modules.App.Services.Const.AppTexts.LoadingPopup_Desc_ServerFriendsRegistration;
					break;

				case Modules.App.Models.LoadingStatusType.GatheringFriendsData:
					resultKey = Modules.App.Services.Const.AppTexts.LoadingPopup_Desc_GatheringFriendsData;
					break;

				case Modules.App.Models.LoadingStatusType.FriendsProgressLoading:
					resultKey = Modules.App.Services.Const.AppTexts.LoadingPopup_Desc_FriendsProgressLoading;
					break;
			}

			return resultKey;
		}
	}
}
