// Stands in for Android.Database of Mono.Android: the data-set observer a pager adapter notifies, and the cursor type.
using System;
using Android.Runtime;

namespace Android.Database
{
	[Register ("android/database/DataSetObserver", DoNotGenerateAcw = true)]
	public abstract class DataSetObserver : Java.Lang.Object
	{
		public virtual void OnChanged () { }
	}

	sealed class ChangeObserver : DataSetObserver
	{
		readonly Action changed;

		internal ChangeObserver (Action changed) { this.changed = changed; }

		public override void OnChanged () => changed ();
	}
}

namespace Android.Database
{
	public interface ICursor : Android.Runtime.IJavaObject
	{
		int Count { get; }
		bool MoveToNext ();
		int GetColumnIndex (string columnName);
		string GetString (int columnIndex);
		void Close ();
	}
}
