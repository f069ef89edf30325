// Stands in for Android.Provider of Mono.Android: the MediaStore names the app uses (the gallery is empty here).
namespace Android.Provider
{
	public static class CalendarContract
	{
		public static class Events
		{
			public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse ("content://com.android.calendar/events");
		}
	}

	public static class MediaStore
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ExtraOutput = "output";

		public static class Images
		{
			public static class Media
			{
				public static Android.Net.Uri ExternalContentUri { get; } = Android.Net.Uri.Parse ("content://media/external/images/media");

				public static class InterfaceConsts
				{
					public const string Id = "_id";
					public const string Data = "_data";
					public const string DateModified = "date_modified";
				}
			}
		}
	}
}
