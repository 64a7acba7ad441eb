// Stand-in for the Google Analytics v3 Unity plugin (GoogleAnalyticsV3 component, EventHitBuilder): hits are built and recorded nowhere.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void StartSession() { }
	public void LogScreen(string title) { }
	public void LogEvent(EventHitBuilder builder) { }
}

public class EventHitBuilder
{
	public EventHitBuilder SetEventCategory(string eventCategory) { return this; }
	public EventHitBuilder SetEventAction(string eventAction) { return this; }
	public EventHitBuilder SetEventLabel(string eventLabel) { return this; }
}
