// Stand-in for the Google Analytics v4 plugin: the tracker and hit builder the game calls. Hits are
// kept in a list and sent nowhere.
using System.Collections.Generic;

public class GoogleAnalyticsV4
{
	public readonly List<string> Hits = new List<string>();

	public void LogEvent(EventHitBuilder builder)
	{
		Hits.Add("event " + builder.Category + "/" + builder.Action);
	}

	public void LogScreen(string title)
	{
		Hits.Add("screen " + title);
	}
}

public class EventHitBuilder
{
	public string Category { get; private set; }
	public string Action { get; private set; }

	public EventHitBuilder SetEventCategory(string category)
	{
		Category = category;
		return this;
	}

	public EventHitBuilder SetEventAction(string action)
	{
		Action = action;
		return this;
	}
}
