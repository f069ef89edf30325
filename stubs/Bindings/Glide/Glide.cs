// Stand-in for Glide (Xamarin.Android.Glide): each request is recorded and the ImageView gets its placeholder
// (or the drawable resource asked for); nothing is fetched or decoded.
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Com.Bumptech.Glide.Load;
using Com.Bumptech.Glide.Load.Engine;
using Com.Bumptech.Glide.Load.Model;
using Com.Bumptech.Glide.Request;

namespace Com.Bumptech.Glide
{
    public class Glide : Java.Lang.Object
    {
        public static readonly List<string> Requests = new List<string>();

        /// <summary>
        /// The context is ignored and each call makes a new manager; Glide ties its manager to the
        /// lifecycle of the context.
        /// </summary>
        public static RequestManager With(Context context)
        {
            return new RequestManager();
        }
    }

    public class RequestManager : Java.Lang.Object
    {
        internal RequestManager()
        {
        }

        public RequestBuilder AsBitmap()
        {
            return new RequestBuilder(null, true);
        }

        public RequestBuilder Load(string url) => new RequestBuilder(null, false).Load(url);

        public RequestBuilder Load(int resourceId) => new RequestBuilder(null, false).Load(resourceId);

        public RequestBuilder Load(Java.Lang.Object model) => new RequestBuilder(null, false).Load(model);
    }

    public class RequestBuilder : Java.Lang.Object
    {
        object model;
        readonly bool asBitmap;
        readonly RequestOptions options = new RequestOptions();

        internal RequestBuilder(object model, bool asBitmap)
        {
            this.model = model;
            this.asBitmap = asBitmap;
        }

        public RequestBuilder Load(string url)
        {
            model = url;
            return this;
        }

        public RequestBuilder Load(int resourceId)
        {
            model = resourceId;
            return this;
        }

        public RequestBuilder Load(Java.Lang.Object model)
        {
            this.model = model;
            return this;
        }

        public RequestBuilder Apply(RequestOptions requestOptions)
        {
            options.Apply(requestOptions);
            return this;
        }

        public void Into(ImageView imageView)
        {
            // Besides the placeholder, none of the options take effect here, where Glide would
            // size, transform, cache and show the error drawable by them.
            lock (Glide.Requests)
                Glide.Requests.Add((asBitmap ? "bitmap " : "") + (model is GlideUrl url ? url.ToStringUrl() : model?.ToString()));
            if (imageView == null)
                return;
            // A drawable resource is local and is shown as asked; anything else would need a fetch, so the
            // placeholder stays on the view.
            if (model is int resourceId && resourceId != 0)
                imageView.SetImageResource(resourceId);
            else if (options.PlaceholderId != 0)
                imageView.SetImageResource(options.PlaceholderId);
        }
    }
}

namespace Com.Bumptech.Glide.Request
{
    public class RequestOptions : Java.Lang.Object
    {
        public int PlaceholderId { get; private set; }
        public int ErrorId { get; private set; }
        public int OverrideWidth { get; private set; }
        public int OverrideHeight { get; private set; }
        public string Transformation { get; private set; }
        public bool IsSkipMemoryCache { get; private set; }
        public DiskCacheStrategy DiskCacheStrategy { get; private set; }
        public IKey Signature { get; private set; }

        public static RequestOptions CenterCropTransform() => new RequestOptions { Transformation = "CenterCrop" };

        public static RequestOptions FitCenterTransform() => new RequestOptions { Transformation = "FitCenter" };

        public static RequestOptions OverrideOf(int width, int height) => new RequestOptions().Override(width, height);

        public static RequestOptions SkipMemoryCacheOf(bool skipMemoryCache) => new RequestOptions { IsSkipMemoryCache = skipMemoryCache };

        public static RequestOptions DiskCacheStrategyOf(DiskCacheStrategy strategy) => new RequestOptions { DiskCacheStrategy = strategy };

        public static RequestOptions SignatureOf(IKey signature) => new RequestOptions { Signature = signature };

        public RequestOptions Placeholder(int resourceId)
        {
            PlaceholderId = resourceId;
            return this;
        }

        public RequestOptions Error(int resourceId)
        {
            ErrorId = resourceId;
            return this;
        }

        public RequestOptions Override(int width, int height)
        {
            OverrideWidth = width;
            OverrideHeight = height;
            return this;
        }

        // Merges the other options into this instance: what the other sets wins.
        public RequestOptions Apply(RequestOptions other)
        {
            if (other == null)
                return this;
            if (other.PlaceholderId != 0) PlaceholderId = other.PlaceholderId;
            if (other.ErrorId != 0) ErrorId = other.ErrorId;
            if (other.OverrideWidth != 0 || other.OverrideHeight != 0)
            {
                OverrideWidth = other.OverrideWidth;
                OverrideHeight = other.OverrideHeight;
            }
            if (other.Transformation != null) Transformation = other.Transformation;
            // Only a true value carries over, so an explicit false in the other options cannot
            // clear it, as Glide's own merge would, since it copies each field that was set on the
            // other options.
            if (other.IsSkipMemoryCache) IsSkipMemoryCache = true;
            if (other.DiskCacheStrategy != null) DiskCacheStrategy = other.DiskCacheStrategy;
            if (other.Signature != null) Signature = other.Signature;
            return this;
        }
    }
}

namespace Com.Bumptech.Glide.Load
{
    public interface IKey
    {
    }
}

namespace Com.Bumptech.Glide.Load.Engine
{
    public class DiskCacheStrategy : Java.Lang.Object
    {
        public static readonly DiskCacheStrategy All = new DiskCacheStrategy("ALL");
        public static readonly DiskCacheStrategy None = new DiskCacheStrategy("NONE");

        readonly string name;

        DiskCacheStrategy(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }
}

namespace Com.Bumptech.Glide.Load.Model
{
    public interface IHeaders
    {
        IDictionary<string, string> Headers { get; }
    }

    public class LazyHeaders : Java.Lang.Object, IHeaders
    {
        readonly Dictionary<string, string> headers;

        LazyHeaders(Dictionary<string, string> headers)
        {
            this.headers = headers;
        }

        public IDictionary<string, string> Headers => headers;

        public class Builder : Java.Lang.Object
        {
            readonly Dictionary<string, string> headers = new Dictionary<string, string>();

            // A key added again is sent with both values.
            public Builder AddHeader(string key, string value)
            {
                headers[key] = headers.TryGetValue(key, out var existing) ? existing + "," + value : value;
                return this;
            }

            public LazyHeaders Build() => new LazyHeaders(new Dictionary<string, string>(headers));
        }
    }

    public class GlideUrl : Java.Lang.Object
    {
        readonly string url;

        public GlideUrl(string url, IHeaders headers)
        {
            this.url = url;
            // Null headers give an empty map here; Glide's GlideUrl rejects null headers and an
            // empty url.
            Headers = headers?.Headers ?? new Dictionary<string, string>();
        }

        public IDictionary<string, string> Headers { get; }

        public string ToStringUrl() => url;

        public override string ToString() => url;
    }
}

namespace Com.Bumptech.Glide.Signature
{
    /// <summary>
    /// Equals is not overridden, so two keys over equal objects differ here, while Glide's
    /// ObjectKey compares the wrapped objects.
    /// </summary>
    public class ObjectKey : Java.Lang.Object, Load.IKey
    {
        readonly Java.Lang.Object obj;

        public ObjectKey(Java.Lang.Object obj)
        {
            this.obj = obj;
        }

        public override string ToString() => "ObjectKey{object=" + obj + "}";
    }
}
