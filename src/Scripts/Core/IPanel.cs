// A panel of the encounter panels that PanelElementController opens and closes
public interface IPanel
{
	void EnablePanel();
	void DisablePanel();
	void ToTopPosition();
	void ToOriginalPosition();
}
