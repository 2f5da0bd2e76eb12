/*
 * Only the command name is read; the controller connects or confirms the existing connection.
 */
using ru.evrevex.spades;

public class MainConnectRequestCmd : BaseRequestCmd {

	public MainConnectRequestCmd(MainGameController mgc) : base ("main_connect", mgc) {

	}

	public object[] ToRequest() {
		return null;
	}
}
