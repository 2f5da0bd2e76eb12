/*
 * Leaving a room needs no arguments, so the request is the bare name.
 */
using ru.evrevex.spades;

public class LeaveRoomRequestCmd : BaseRequestCmd {

	public LeaveRoomRequestCmd (MainGameController mgc) : base ("leave_room", mgc) {

	}

	public override string ToRequest() {
		return Cmd;
	}

}
