/*
 * Only the command name is read; the controller retries after two seconds.
 */
using ru.evrevex.spades;

public class ReconnectAndRejoinRequestCmd : BaseRequestCmd {

	public ReconnectAndRejoinRequestCmd(MainGameController mgc) : base ("reconnect_and_rejoin", mgc) {

	}

	public object[] ToRequest() {
		return null;
	}
}
