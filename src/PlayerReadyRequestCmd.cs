/*
 * Sends the bare name; the controller then sets the local ready property.
 */
using ru.evrevex.spades;

public class PlayerReadyRequestCmd : BaseRequestCmd {

	public PlayerReadyRequestCmd (MainGameController mgc) : base ("player_ready", mgc) {

	}

	public override string ToRequest() {
		return Cmd;
	}

}
