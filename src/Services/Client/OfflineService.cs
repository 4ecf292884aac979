using Modules.App.Services.Base;
using Modules.App.Services.Client.Data;
using Modules.App.Services.Network.Data;
using Newtonsoft.Json;

namespace Modules.App.Services.Client
{
	/// <summary>
	/// Queues player actions in the offline buffer; Initialize must come before any Push, since the
	/// buffer is created there.
	/// </summary>
	public class OfflineService : ServiceBase
	{
		OfflineBuffer _buffer;

		public OfflineService()
		{
		}

		public override void Initialize ()
		{
			base.Initialize ();
			_buffer = new OfflineBuffer ();
			_buffer.Initialize ();
		}

        public override void Release()
        {
			// The buffer's file stream is disposed before the injection is cleared.
			_buffer.Release ();
			_buffer = null;
            base.Release();
        }

        public void InternalPurchase() 
		{
		}

		public void ConsumePowerUp() 
		{
		}

		public void SaveLevelResult(object data) 
		{
			_buffer.Push (BufferDataType.LevelResult, data);
		}

        public void TutorialRecord(object data)
        {
            _buffer.Push(BufferDataType.TutorialRecord, data);
        }

        /// <summary>
        /// Sends the level and tutorial results buffered while offline, then empties the buffer.
        /// </summary>
        public void SendBuffer()
        {
            var items = _buffer.Read();
            _buffer.ClearBuffer();
            foreach (var item in items)
            {
                if (item.type == BufferDataType.LevelResult)
                {
                    _appInject.NetworkService.LevelRecord(JsonConvert.DeserializeObject<LevelArgs>(item.data),
                        response => _appInject.PlayerCommands.SetGameResources(response.timestamp, response.user_model), null);
                }
                else
                {
                    _appInject.NetworkService.TutorialRecord(JsonConvert.DeserializeObject<TutorialArgs>(item.data), null, null);
                }
            }
        }
    }
}
