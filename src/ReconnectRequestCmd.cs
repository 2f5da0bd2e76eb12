/*
 * Only the name is read; the controller reconnects after two seconds.
 */
using ru.evrevex.spades;

public class ReconnectRequestCmd : BaseRequestCmd {

	public ReconnectRequestCmd(MainGameController mgc) : base ("reconnect", mgc) {

	}

	public object[] ToRequest() {
		return null;
	}
}
