/*
 * Keeps one shared instance that caches the signed-in user's info, read from sensitive preferences
 * as JSON on first access, and lets callers replace the cached value. The exchange user data is
 * not cached and is deserialized on every read. Reads and refreshes of the user share one lock
 * object.
 */
using DALVIREN.Core.Models;
using Newtonsoft.Json;
using DALVIREN.Core.Models.MessageObmenex;

namespace DALVIREN.Core.Helpers
{
    public  class AppSingletonHelper
    {
        private static AppSingletonHelper _current;
        private UserInfo _user;
        public static AppSingletonHelper Current
        {
            get
            {
                if (_current == null)
                {
                    _current = new AppSingletonHelper();
                }
                return _current;
            }
        }
         public static  object obj=new object();

        public UserInfo User
        {
            get
            {
                lock (obj)
                {
                    // Preferences are read only while nothing is cached.
                    if (_user ==  null) {
                        _user = JsonConvert.DeserializeObject<UserInfo>(PreferenceDataHelper.Instance.GetSensitiveInfo("userInfo"));
                    }
                }
                return _user;
            }
        }

        public Content ObmenexUserData
        {
            get
            {
                return JsonConvert.DeserializeObject<Content>(PreferenceDataHelper.Instance.GetSensitiveInfo("obmenexUserInfo"));
            }
        }

        /// <summary>
        /// Refreshes the object.
        /// </summary>
        /// <param name="info">Info.</param>
        /// <param name="key">Key.</param>
        public void RefreshObjectV1(UserInfo info, string key)
        {
            lock (obj)
            {
                // Only the "userInfo" key updates the cache; passing null info clears it, so the
                // next User read reloads from preferences.
                if (key == "userInfo")
                {
                    _user = info;
                }
            }

        }

    }
}
