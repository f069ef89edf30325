// Stands in for Java.IO of Mono.Android: File over System.IO paths, FileOutputStream as a Stream, IOException.
using System;
using System.IO;
using Android.Runtime;

namespace Java.IO
{
	[Register ("java/io/File", DoNotGenerateAcw = true)]
	public class File : Java.Lang.Object
	{
		public File (string pathname) { AbsolutePath = System.IO.Path.GetFullPath (pathname); }

		public File (File parent, string child) : this (System.IO.Path.Combine (parent.AbsolutePath, child)) { }

		public string AbsolutePath { get; }

		public bool Exists () => System.IO.File.Exists (AbsolutePath) || Directory.Exists (AbsolutePath);

		/// <summary>
		/// Like CreateNewFile, this creates any missing parent folders, where Java's mkdir returns
		/// false and createNewFile throws IOException when the parent is absent.
		/// </summary>
		public bool Mkdir ()
		{
			if (Exists ())
				return false;
			Directory.CreateDirectory (AbsolutePath);
			return true;
		}

		public bool CreateNewFile ()
		{
			if (Exists ())
				return false;
			Directory.CreateDirectory (System.IO.Path.GetDirectoryName (AbsolutePath));
			System.IO.File.WriteAllBytes (AbsolutePath, new byte [0]);
			return true;
		}

		public static File CreateTempFile (string prefix, string suffix, File directory)
		{
			var dir = directory?.AbsolutePath ?? System.IO.Path.GetTempPath ();
			Directory.CreateDirectory (dir);
			var path = System.IO.Path.Combine (dir, prefix + Guid.NewGuid ().ToString ("N").Substring (0, 8) + (suffix ?? ".tmp"));
			System.IO.File.WriteAllBytes (path, new byte [0]);
			return new File (path);
		}

		public override string ToString () => AbsolutePath;
	}

	public class FileOutputStream : FileStream
	{
		public FileOutputStream (File file) : base (PrepareFolder (file.AbsolutePath), FileMode.Create) { }

		public FileOutputStream (string name) : base (PrepareFolder (name), FileMode.Create) { }

		static string PrepareFolder (string path)
		{
			var dir = System.IO.Path.GetDirectoryName (System.IO.Path.GetFullPath (path));
			if (!string.IsNullOrEmpty (dir))
				Directory.CreateDirectory (dir);
			return path;
		}
	}

	public class IOException : Java.Lang.Exception
	{
		public IOException () { }

		public IOException (string message) : base (message) { }
	}
}
