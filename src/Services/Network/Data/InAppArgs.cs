/*
 * Arguments for a store purchase check: user, signed data, receipt and test flag.
 */
namespace Modules.App.Services.Network.Data
{
    public class InAppArgs
    {
        public int userId;
        public string signedData;
        public string receipt;
        public bool isTestInApp;

        /// <summary>
        /// Converts the flag to an integer: true gives 1, false gives 0.
        /// </summary>
        public int IsTestInApp => isTestInApp ? 1 : 0;
    }
}
