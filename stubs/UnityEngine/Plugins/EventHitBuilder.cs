// Stand-in for the Google Analytics plug-in's EventHitBuilder: the category, action, label and value of an analytics event.
public class EventHitBuilder
{
    private string eventCategory = "";
    private string eventAction = "";
    private string eventLabel = "";
    private long eventValue;

    public EventHitBuilder SetEventCategory(string eventCategory) { this.eventCategory = eventCategory; return this; }
    public EventHitBuilder SetEventAction(string eventAction) { this.eventAction = eventAction; return this; }
    public EventHitBuilder SetEventLabel(string eventLabel) { this.eventLabel = eventLabel; return this; }
    public EventHitBuilder SetEventValue(long eventValue) { this.eventValue = eventValue; return this; }

    /// <summary>"Category/Action/Label/Value", e.g. "Game/Block Rotated/Stone/0".</summary>
    public override string ToString() { return eventCategory + "/" + eventAction + "/" + eventLabel + "/" + eventValue; }
}
