// Stand-in for FFImageLoading (with its Svg and Config parts): each request is recorded and the ImageView gets its
// loading placeholder when that names a drawable resource; nothing is fetched or decoded.
using System;
using System.Collections.Generic;
using System.Net.Http;
using Android.Widget;
using FFImageLoading.Config;
using FFImageLoading.Work;

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        public static readonly List<string> Requests = new List<string>();

        public Configuration Config { get; private set; } = new Configuration();

        public void Initialize(Configuration configuration)
        {
            Config = configuration ?? new Configuration();
        }

        /// <summary>
        /// The cache duration is ignored; FFImageLoading uses it as the time the downloaded image
        /// stays in its disk cache.
        /// </summary>
        public TaskParameter LoadUrl(string url, TimeSpan? cacheDuration = null)
        {
            return new TaskParameter(ImageSource.Url, url);
        }

        /// <summary>
        /// The encoding is ignored and the text is kept as the path as given, while FFImageLoading
        /// decodes Base64Encoded data before reading it.
        /// </summary>
        public TaskParameter LoadString(string data, DataEncodingType encoding = DataEncodingType.RAW)
        {
            return new TaskParameter(ImageSource.Stream, data);
        }
    }
}

namespace FFImageLoading.Config
{
    public class Configuration
    {
        public HttpClient HttpClient { get; set; }
    }
}

namespace FFImageLoading.Work
{
    public enum ImageSource
    {
        Filepath,
        Url,
        ApplicationBundle,
        CompiledResource,
        Stream,
        EmbeddedResource,
    }

    public enum DataEncodingType
    {
        RAW,
        Base64Encoded,
    }

    public interface IDataResolver
    {
    }

    public interface IScheduledWork
    {
        bool IsCancelled { get; }
        bool IsCompleted { get; }
        void Cancel();
    }

    public class TaskParameter : IScheduledWork
    {
        Action<IScheduledWork> onFinish;

        internal TaskParameter(ImageSource source, string path)
        {
            Source = source;
            Path = path;
        }

        public ImageSource Source { get; }
        public string Path { get; }
        public int DownSampleWidth { get; private set; }
        public int DownSampleHeight { get; private set; }
        public string LoadingPlaceholderPath { get; private set; }
        public ImageSource LoadingPlaceholderSource { get; private set; }
        public string ErrorPlaceholderPath { get; private set; }
        public ImageSource ErrorPlaceholderSource { get; private set; }
        public IDataResolver CustomDataResolver { get; private set; }
        public IDataResolver CustomLoadingPlaceholderDataResolver { get; private set; }
        public bool IsCancelled { get; private set; }
        /// <summary>
        /// Always false here, while FFImageLoading reports its scheduled work completed once the
        /// load ends.
        /// </summary>
        public bool IsCompleted => false;

        public TaskParameter DownSample(int width = 0, int height = 0, bool allowUpscale = false)
        {
            DownSampleWidth = width;
            DownSampleHeight = height;
            return this;
        }

        public TaskParameter LoadingPlaceholder(string path, ImageSource source = ImageSource.ApplicationBundle)
        {
            LoadingPlaceholderPath = path;
            LoadingPlaceholderSource = source;
            return this;
        }

        public TaskParameter ErrorPlaceholder(string path, ImageSource source = ImageSource.ApplicationBundle)
        {
            ErrorPlaceholderPath = path;
            ErrorPlaceholderSource = source;
            return this;
        }

        public TaskParameter Finish(Action<IScheduledWork> action)
        {
            onFinish = action;
            return this;
        }

        public TaskParameter WithCustomDataResolver(IDataResolver resolver)
        {
            CustomDataResolver = resolver;
            return this;
        }

        public TaskParameter WithCustomLoadingPlaceholderDataResolver(IDataResolver resolver)
        {
            CustomLoadingPlaceholderDataResolver = resolver;
            return this;
        }

        // The work never completes here (nothing is fetched), so the Finish action is kept and not run.
        public IScheduledWork Into(ImageView imageView)
        {
            lock (ImageService.Requests)
                ImageService.Requests.Add(Source + " " + Path);
            if (imageView != null && LoadingPlaceholderPath != null && LoadingPlaceholderSource == ImageSource.CompiledResource)
            {
                int id = imageView.Resources.GetIdentifier(LoadingPlaceholderPath, "drawable", null);
                if (id != 0)
                    imageView.SetImageResource(id);
            }
            return this;
        }

        public void Cancel()
        {
            IsCancelled = true;
        }
    }
}

namespace FFImageLoading.Svg.Platform
{
    public class SvgDataResolver : IDataResolver
    {
        /// <summary>
        /// The replacement map is ignored; FFImageLoading applies it to the SVG text before
        /// rendering.
        /// </summary>
        public SvgDataResolver(int vectorWidth = 0, int vectorHeight = 0, bool useDipUnits = true, Dictionary<string, string> replaceStringMap = null)
        {
            VectorWidth = vectorWidth;
            VectorHeight = vectorHeight;
            UseDipUnits = useDipUnits;
        }

        public int VectorWidth { get; }
        public int VectorHeight { get; }
        public bool UseDipUnits { get; }
    }
}
