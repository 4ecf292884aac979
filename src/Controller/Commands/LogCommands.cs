/*
 * Sends diagnostic logs to the backend. GetLogDetails builds a JSON snapshot of the message
 * together with player, device, frame-rate and memory data. RemoteLog posts that snapshot through
 * NetworkService.RequestLog, keyed by the device's unique identifier. Success and failure are
 * reported only through the optional callbacks.
 */
using System;
using CodeStage.AdvancedFPSCounter;
using CodeStage.AdvancedFPSCounter.CountersData;
using DeltaDNA;
using Modules.App.Controller.Commands.Base;
using Modules.App.Services.CrashHandler.Data;
using Modules.App.Services.Network.Response;
using Newtonsoft.Json;
using UnityEngine;

namespace Modules.App.Controller.Commands
{
	public class LogCommands : CommandsBase
	{
		public LogCommands() { }

		public void RemoteFailLog(string logText, string logClass, string logMethod, Action onComplete = null, Action onFail = null)
		{
			// Joins class and method as "Class : Method" for the log info and always uses
			// LogType.Log.
			RemoteLog(logText, string.Format("{0} : {1}", logClass, logMethod), LogType.Log, onComplete, onFail);
		}

		public void RemoteLog(string logText, string logInfo, LogType logType = LogType.Log, Action onComplete = null, Action onFail = null)
		{
			var deviceId = SystemInfo.deviceUniqueIdentifier;
			var logDetails = GetLogDetails(logText, logInfo, logType);
			_appInject.NetworkService.RequestLog(deviceId,
				logDetails,
				(LogResponse response) =>
				{
					// The response body is ignored, and both callbacks are optional.
					if (onComplete != null) onComplete();
				}, 
				(int errorCode) => 
				{
					if (onFail != null) onFail();
				});
		}

		public string GetLogDetails(string logText, string logInfo, LogType logType)
		{
			var clientConfiguration = _appInject.AppModel.Settings.BuildEnvironment.ClientConfiguration;
			// Reads the shared AFPSCounter instance, which must exist before this is called.
			FPSCounterData fpsCounter = AFPSCounter.Instance.fpsCounter;
			MemoryCounterData memoryCounter = AFPSCounter.Instance.memoryCounter;
			var player = _appInject.PlayerModel.CurrentPlayer;
			var logDetails = new LogDetails
			{
				LogText = logText,
				LogInfo = logInfo,
				LogType = logType.ToString()
			};
			// The user id is filled in only when there is a current player. The country code
			// prefers the player's own and falls back to the upper-cased client language code,
			// which is also used when there is no player.
			if (player != null)
			{
				logDetails.UserId = _appInject.ServerCommands.GetUserId().ToString();
				logDetails.CountryCode = !string.IsNullOrEmpty(player.CountryCode) ? player.CountryCode : ClientInfo.LanguageCode.ToUpper();
			}	
			else
				logDetails.CountryCode = ClientInfo.LanguageCode.ToUpper();

			logDetails.DeviceName = ClientInfo.DeviceName;
			logDetails.DeviceModel = ClientInfo.DeviceModel;
			logDetails.DeviceType = ClientInfo.DeviceType;
			// Fps is the counter's last average value. TotalAllocatedMemoryB is in bytes, while
			// the SystemInfo memory sizes are in megabytes.
			logDetails.Fps = fpsCounter.LastAverageValue;
			logDetails.MemorySizeMB = SystemInfo.systemMemorySize;
			logDetails.GraphicsMemorySizeMB = SystemInfo.graphicsMemorySize;
			logDetails.ProcessorType = SystemInfo.processorType;
			logDetails.ProcessorCount = SystemInfo.processorCount;
			logDetails.TotalAllocatedMemoryB = memoryCounter.LastTotalValue;
			logDetails.ClientVersion = clientConfiguration.GetFullVersion();
			logDetails.OperatingSystem = ClientInfo.OperatingSystem;
			logDetails.OperatingSystemVersion = ClientInfo.OperatingSystemVersion;

			// Serialized with Json.NET into the string that RemoteLog passes on unchanged.
			var data = JsonConvert.SerializeObject(logDetails);
			return data;	
		}
	}
}
