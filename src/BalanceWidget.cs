/*
 * Keeps an integer count that the "refresh" command overwrites; each change calls Save and then
 * raises OnRefreshed with the new value.
 */
using ExitGames.Client.Photon;
using ru.evrevex.spades;

public class BalanceWidget: Widget {

	private int count;

	public event MainGameController.DChanged OnRefreshed;

	public BalanceWidget(){
		OnRefreshed += new MainGameController.DChanged((object[] a) => {});
	}

	public BalanceWidget(string name, int count, bool saveEnable = true)
		: base(name, saveEnable)
	{
		this.count = count;

		OnRefreshed += new MainGameController.DChanged((object[] a) => {});
	
	}

	public int Count {
		get {
			return count;
		}
		set {
			count = value; 
			Save();
			OnRefreshed(value);
		}
	}

	public override void Do (params object[] args){
		switch ((string)args [0]) {
		case "refresh":
			// args[1] must be a boxed int; any other boxed numeric type throws
			// InvalidCastException on unboxing.
			Count = (int) args[1];
			break;
		}
	}
}
