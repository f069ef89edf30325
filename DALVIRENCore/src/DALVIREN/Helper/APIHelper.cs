/*
 * Lazily creates one shared APIHelper on the first GetInstance call, and its constructor fills
 * RestService with a new APIManager. Every later call returns that same instance and service.
 */
using DALVIREN.Core.Interface;
using DALVIREN.Services.NetworkManager;
using Newtonsoft.Json;

namespace DALVIREN.Helper
{
    public class APIHelper
    {
        public IRestService RestService;
        private static APIHelper _apiHelper = null;

        public static APIHelper GetInstance()
        {
            if (_apiHelper == null)
            {
                _apiHelper = new APIHelper();
            }

            return _apiHelper;
        }

        private APIHelper()
        {
            RestService = GetApiManager();
        }

        private APIManager GetApiManager()
        {
            return new APIManager();
        }
    }
}
