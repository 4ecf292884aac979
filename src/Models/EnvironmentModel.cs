/*
 * Holds the in-game environment array, which is assigned from outside through InGameEnvironments,
 * and finds an entry by its Number field with a linear scan.
 */
using Modules.App.Data.Environments;
using Modules.App.Models.Base;

namespace Modules.App.Models
{
    public class EnvironmentModel : ModelBase
    {
        private InGameEnvironment[] _inGameEnvironments;

        public EnvironmentModel()
        {
        }

        public InGameEnvironment[] InGameEnvironments
        {
            get
            {
                return _inGameEnvironments;
            }
            set
            {
                _inGameEnvironments = value;
            }
        }

        /// <summary>
        /// Returns the first entry whose Number matches, or null if the array is unset or nothing
        /// matches. For example, Numbers 1, 2, 2 queried with 2 return the first entry numbered 2.
        /// </summary>
        public InGameEnvironment GetInGameEnvironmentByNumber(int number)
        {
            if (_inGameEnvironments == null)
                return null;

            InGameEnvironment inGameEnvironment = null;

            for (int i = 0, cache = _inGameEnvironments.Length; i < cache; i++)
            {
                InGameEnvironment inGameEnvironmentTemp = _inGameEnvironments[i];
                if (inGameEnvironmentTemp.Number == number)
                {
                    inGameEnvironment = inGameEnvironmentTemp;
                    break;
                }
            }

            return inGameEnvironment;
        }
    }
}
