/*
 * Tracks one image being posted: its upload status, path, size and list position.
 */
using System;

namespace DALVIREN.Core.Models
{
    public class EnImagePost
    {
        public UploadStatus UploadStatus;
        public bool LoadingFailed;
        public string ImagePath;
        public long SizeInByte;
        /// <summary>
        /// Integer division rounds down, so 1536 bytes gives 1 and anything under 1024 gives 0.
        /// </summary>
        public long SizeInKB { get => SizeInByte / 1024; }

        //Not data Member
        public int Index = -1;
    }
}
