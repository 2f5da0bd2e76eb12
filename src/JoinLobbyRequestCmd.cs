/*
 * Joining the lobby carries no arguments, so the request is just "join_lobby".
 */
using ru.evrevex.spades;

public class JoinLobbyRequestCmd : BaseRequestCmd {

	public JoinLobbyRequestCmd (MainGameController mgc) : base ("join_lobby", mgc) {

	}

  public override string ToRequest()
  {
    return this.Cmd;
  }
}
