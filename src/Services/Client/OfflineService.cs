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
        /// Sends the level and tutorial results buffered while offline and empties the buffer; the
        /// replies are taken as those of the online sends, and a record whose send fails goes back
        /// into the buffer for the next time.
        /// </summary>
        public void SendBuffer()
        {
            var items = _buffer.Read();
            _buffer.ClearBuffer();
            foreach (var item in items)
            {
                if (item.type == BufferDataType.LevelResult)
                {
                    var levelArgs = JsonConvert.DeserializeObject<LevelArgs>(item.data);
                    _appInject.NetworkService.LevelRecord(levelArgs,
                        response => _appInject.PlayerCommands.SetGameResources(response.timestamp, response.user_model),
                        errorCode => SaveLevelResult(levelArgs));
                }
                else
                {
                    var tutorialArgs = JsonConvert.DeserializeObject<TutorialArgs>(item.data);
                    _appInject.ServerCommands.TutorialCompletedRecord(_appInject.TutorialModel.GetTutorialById(tutorialArgs.TutorialId),
                        null, () => TutorialRecord(tutorialArgs));
                }
            }
        }
    }
}
