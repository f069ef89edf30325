/*
 * Builds Glide image URLs that carry HTTP headers and loads images from URLs, GlideUrls or
 * drawable resources into ImageViews. One GetGlideUrlWithHeader overload attaches an Authorization
 * header, taken from the signed-in user's token in AppSingletonHelper or from the caller. The
 * other attaches a caller-supplied header set plus a fixed User-Agent. The resulting GlideUrl is
 * then passed to the Load methods. Each Load method requests through Glide.With(context) with a
 * center-crop or fit-center transform and falls back to the pictureholder drawable unless a
 * resource id other than -1 is given. Glide fetches asynchronously and fills the view later.
 */
using Android.Content;
using Android.Widget;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Load;
using Com.Bumptech.Glide.Load.Engine;
using Com.Bumptech.Glide.Load.Model;
using Com.Bumptech.Glide.Request;
using Com.Bumptech.Glide.Signature;
using Java.Lang;
using System;
using System.Collections.Generic;
using DALVIREN.Core.Helpers;

namespace DALVIREN.Droid.AndroidHelpers
{
    public class GlideHelper
    {
        /// <summary>
        /// Public header names; AUTHORIZATION is compared case-insensitively in
        /// GetGlideUrlWithHeader.
        /// </summary>
        public static string OCP_APIM_KEY = "Ocp-Apim-Subscription-Key";
        public static string AUTHORIZATION = "Authorization";

        public static GlideUrl GetGlideUrlWithHeader(string url, string key, string value)
        {
            var builder = new LazyHeaders.Builder();
            string token = AppSingletonHelper.Current?.ObmenexUserData?.Token ?? string.Empty;
            bool isValueAdded = false;

            // If the caller's own header is Authorization, its value replaces the stored token and
            // only that header is sent.
            if (key?.Equals(AUTHORIZATION, StringComparison.OrdinalIgnoreCase) == true)
            {
                token = value;
                builder.AddHeader(key, token);
                isValueAdded = true;
            }

            // Otherwise two headers go out, for example Ocp-Apim-Subscription-Key with its value
            // plus Authorization set to the user's token, or to an empty value when no user data
            // is loaded.
            if (!isValueAdded)
            {
                builder.AddHeader(key, value);
                builder.AddHeader(AUTHORIZATION, AppSingletonHelper.Current?.ObmenexUserData?.Token ?? string.Empty);
            }

            return new GlideUrl(url, builder.Build());
        }

        public static GlideUrl GetGlideUrlWithHeader(string url, Dictionary<string, string> headers)
        {
            var builder = new LazyHeaders.Builder();

            // A null or empty dictionary is skipped, leaving only the User-Agent header.
            if (headers?.Count > 0)
            {
                foreach (KeyValuePair<string, string> headerItem in headers)
                {
                    builder.AddHeader(headerItem.Key, headerItem.Value);
                }
            }

            // Added after the caller's headers on every call, so even a null dictionary produces a
            // request with this User-Agent.
            builder.AddHeader("User-Agent", $"Mozilla/5.0 (Linux; Android 6.0) AppleWebKit/535.19 (KHTML, like Gecko) Chrome Mobile");

            return new GlideUrl(url, builder.Build());
        }

        public static void LoadImageIntoCircleWithHeader(Context context, ImageView imageView, GlideUrl glideUrl)
        {
            Glide.With(context).Load(glideUrl).Apply(RequestOptions.CenterCropTransform().Placeholder(Resource.Drawable.pictureholder).Error(Resource.Drawable.pictureholder)).Into(imageView);
        }

        public static void LoadAvatarIntoCircleWithHeader(Context context, ImageView imageView, GlideUrl glideUrl)
        {
            Glide.With(context).Load(glideUrl).Apply(RequestOptions.CenterCropTransform().Placeholder(Resource.Drawable.pictureholder).Error(Resource.Drawable.pictureholder)).Into(imageView);
        }

        public static void LoadImageAsBitmapIntoCircleWithHeader(Context context, ImageView imageView, GlideUrl glideUrl)
        {
            // AsBitmap decodes to a single Bitmap, so animated sources show one frame.
            Glide.With(context).AsBitmap().Load(glideUrl).Apply(RequestOptions.CenterCropTransform().Placeholder(Resource.Drawable.pictureholder).Error(Resource.Drawable.pictureholder)).Into(imageView);
        }

        public static void LoadImageAsBitmapFitCenterIntoCircleWithHeader(Context context, ImageView imageView, GlideUrl glideUrl, int placeHolderImageResId = -1)
        {
            // The placeholder may be overridden, but failures always show pictureholder.
            Glide.With(context).AsBitmap().Load(glideUrl).Apply(RequestOptions.FitCenterTransform().Placeholder(placeHolderImageResId == -1 ? Resource.Drawable.pictureholder : placeHolderImageResId).Error(Resource.Drawable.pictureholder)).Into(imageView);
        }

        public static void LoadImageAsBitmapFitCenterWithHeader(Context context, ImageView imageView, GlideUrl glideUrl, int placeHolderImageResId = -1,int errorImageResId= -1, bool clearCache = false)
        {
            // A value of -1 in either id means fall back to pictureholder; for example, (R.x, -1)
            // shows R.x while loading and pictureholder on failure.
            var options = RequestOptions.FitCenterTransform().Placeholder(placeHolderImageResId==-1? Resource.Drawable.pictureholder: placeHolderImageResId).Error(errorImageResId==-1? Resource.Drawable.pictureholder: errorImageResId);
            // Bypasses the memory and disk caches and adds a signature from
            // DateTime.Now.Millisecond (0 to 999), so the image is fetched again rather than
            // served from cache.
            if (clearCache)
            {
                options.Apply(RequestOptions.SkipMemoryCacheOf(true))
                    .Apply(RequestOptions.DiskCacheStrategyOf(DiskCacheStrategy.None))
                    .Apply(RequestOptions.SignatureOf(new ObjectKey(DateTime.Now.Millisecond)));
            }
            Glide.With(context).AsBitmap().Load(glideUrl).Apply(options).Into(imageView);
        }

        public static void LoadImageFitCenterIntoCircleWithHeader(Context context, ImageView imageView, GlideUrl glideUrl)
        {
            Glide.With(context).Load(glideUrl).Apply(RequestOptions.FitCenterTransform().Placeholder(Resource.Drawable.pictureholder).Error(Resource.Drawable.pictureholder)).Into(imageView);
        }

        public static void LoadImageIntoCircle(Context context, ImageView imageView, string url, int placeHolderImageResId = -1, int errorImageResId = -1)
        {
            // Null or empty URLs return early, leaving whatever the view already shows.
            if (string.IsNullOrEmpty(url))
            {
                return;
            }


            // The cast hands the URL string to Glide's Load overload that takes a Java object.
            Glide.With(context).Load((Java.Lang.Object)url).Apply(RequestOptions.CenterCropTransform().Placeholder(placeHolderImageResId == -1 ? Resource.Drawable.pictureholder : placeHolderImageResId).Error(errorImageResId == -1 ? Resource.Drawable.pictureholder : errorImageResId)).Into(imageView);
        }

        public static void LoadImageAsBitmapIntoCircle(Context context, ImageView imageView, string url, int placeHolderImageResId = -1, int errorImageResId = -1)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            Glide.With(context).AsBitmap().Load(url).Apply(RequestOptions.CenterCropTransform().Placeholder(placeHolderImageResId == -1 ? Resource.Drawable.pictureholder : placeHolderImageResId).Error(errorImageResId == -1 ? Resource.Drawable.pictureholder : errorImageResId)).Into(imageView);
        }
        public static void LoadImageAsBitmapIntoCircle(Context context, ImageView imageView, GlideUrl glideUrl, int placeHolderImageResId = -1)
        {

            if (glideUrl == null)
            {
                return;
            }

            // The single id serves as both the placeholder and the error drawable.
            Glide.With(context).AsBitmap().Load(glideUrl).Apply(RequestOptions.CenterCropTransform().Placeholder(placeHolderImageResId == -1 ? Resource.Drawable.pictureholder : placeHolderImageResId).Error(placeHolderImageResId == -1 ? Resource.Drawable.pictureholder : placeHolderImageResId)).Into(imageView);
        }

        public static void LoadImageIntoCircle(Context context, ImageView imageView, int resId)
        {
            // Negative ids are skipped; 0 and positive ids are passed to Glide.
            if (resId < 0)
            {
                return;
            }
            Glide.With(context).Load(resId).Apply(RequestOptions.CenterCropTransform().Placeholder(Resource.Drawable.pictureholder).Error(Resource.Drawable.pictureholder)).Into(imageView);
        }
    }
}
