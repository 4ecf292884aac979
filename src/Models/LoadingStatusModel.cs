using Modules.App.Models.Base;

namespace Modules.App.Models
{
    /// <summary>
    /// Holds the step that the loading popup shows. Setting it announces nothing; the code that
    /// sets it dispatches LoadingStatusChangedSignal itself.
    /// </summary>
    public class LoadingStatusModel : ModelBase
    {
        private LoadingStatusType _currentLoadingStatus;

        public LoadingStatusModel()
        {
        }

        public LoadingStatusType CurrentLoadingStatus
        {
            get
            {
                return _currentLoadingStatus;
            }
            set
            {
                _currentLoadingStatus = value;
            }
        }
    }
}
