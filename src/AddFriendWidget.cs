/*
 * Holds a show-or-hide flag that the "refresh" command sets, and raises OnRefreshed with each new
 * value.
 */
using ru.evrevex.spades;

public class AddFriendWidget : Widget {

	public event MainGameController.DChanged OnRefreshed;

	private bool isDisplay;

	public AddFriendWidget(){
		// A no-op handler keeps the event non-null, so raising it in the setter does not throw.
		OnRefreshed += new MainGameController.DChanged((object[] a) => {});
	}

	public AddFriendWidget(string name, bool isDisplay)
	: base(name, false)
	{
		this.isDisplay = isDisplay;

		OnRefreshed += new MainGameController.DChanged((object[] a) => {});
	}

	public bool IsDisplay {
		get {
			return isDisplay;
		}
		set {
			isDisplay = value;
			OnRefreshed (value);
		}
	}

	public override void Do (params object[] args)
	{
		switch ((string)args [0]) {
		case "refresh":
			IsDisplay = (bool)args[1];
			break;
		}
	}
}
