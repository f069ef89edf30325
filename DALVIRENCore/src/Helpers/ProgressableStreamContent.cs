/*
 * Wraps another HttpContent so that sending it reports progress. The inner content's stream is
 * copied to the target stream in buffer-sized chunks. After each chunk, the callback receives the
 * cumulative bytes written and the inner Content-Length, or 0 when there is none. Headers are
 * copied from the inner content at construction, and disposing the wrapper disposes the inner
 * content.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace DALVIREN.Core.Helpers
{
    /// <summary>
    /// Helper class for Progress in upload and download
    /// </summary>
    internal class ProgressableStreamContent : HttpContent
    {
        /// <summary>
        /// 20 KiB chunks: with full reads, a 50 KiB body reports progress three times, at 20, 40
        /// and 50 KiB.
        /// </summary>
        private const int defaultBufferSize = 20 * 1024;

        private HttpContent content;

        private int bufferSize;

        private Action<long, long> progress;

        public ProgressableStreamContent(HttpContent content, Action<long, long> progress) : this(content, defaultBufferSize, progress) { }

        public ProgressableStreamContent(HttpContent content, int bufferSize, Action<long, long> progress)
        {
            if (bufferSize <= 0)
            {
                throw new ArgumentOutOfRangeException("bufferSize");
            }

            this.content = content ?? throw new ArgumentNullException("content");
            this.bufferSize = bufferSize;
            this.progress = progress;

            // Copied once here, so header changes made to the inner content later are not
            // reflected on the wrapper.
            foreach (var h in content.Headers)
            {
                this.Headers.Add(h.Key, h.Value);
            } 
        }

        protected override Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
           
                return Task.Run(async () =>
                {
                    var buffer = new Byte[this.bufferSize];
                    long size;
                    TryComputeLength(out size);
                    Int64 uploaded = 0;

                    using (var sinput = await content.ReadAsStreamAsync())
                    {
                        while (true)
                        {
                            // Read may return fewer bytes than the buffer holds; only a zero or
                            // negative count ends the loop.
                            var length = sinput.Read(buffer, 0, buffer.Length);
                            if (length <= 0) break;

                            stream.Write(buffer, 0, length);
                            stream.Flush();
                            uploaded += length;

                            // The callback is optional; when the header was accurate, its last
                            // call has uploaded equal to size.
                            progress?.Invoke(uploaded, size);
                        }
                    }

                    stream.Flush();

                });

        }

        protected override bool TryComputeLength(out long length)
        {
            // A missing Content-Length gives 0 here with a false result, and progress callbacks
            // then see a total of 0.
            length = content.Headers.ContentLength.GetValueOrDefault();
            return content.Headers.ContentLength.HasValue;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                content.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
