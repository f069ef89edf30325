/*
 * Loads an image from a URL into an Android ImageView with FFImageLoading, using the HTTP client
 * returned by the social wall service registered in TinyIoC.
 */
using Android.Widget;
using DALVIREN.Core.Services.SocialWall;
using FFImageLoading;
using FFImageLoading.Config;
using FFImageLoading.Work;
using TinyIoC;

namespace DALVIREN.Droid.AndroidHelpers
{
	public class SocialWallImageHelper
    {
        
        private static SocialWallImageHelper _current;
        public SocialWallImageHelper()
        {
        }

        public static SocialWallImageHelper Current
        {
            get { if (_current == null) { _current = new SocialWallImageHelper(); } return _current; }
            set { _current = value; }
        }

        public void SetImageToFFLib(string fullUrl , ImageView imageView ,  string errorplaceHolder = "popcorn")
        {
            // ImageService is initialized with a new Configuration on every call. If Resolve
            // yields null, the client is null. A failed load shows errorplaceHolder from the app
            // bundle.
            var config = new Configuration
            {
                HttpClient = TinyIoCContainer.Current.Resolve<ISocialWallService>()?.GetAuthenticatedHttpClient(true)
            };
            ImageService.Instance.Initialize(config);




            ImageService.Instance.LoadUrl(fullUrl)
               .ErrorPlaceholder(errorplaceHolder, ImageSource.ApplicationBundle)
               .Into(imageView);

            

        }







    }
}
