// Stands in for Android.Views.Accessibility of Mono.Android: the event types a view may announce (nothing listens).
namespace Android.Views.Accessibility
{
	public enum EventTypes
	{
		ViewClicked = 1,
		WindowStateChanged = 32,
		ViewAccessibilityFocused = 32768,
	}
}
