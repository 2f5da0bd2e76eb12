/*
 * Serializes "join_room|bet"; the controller turns the bet into a lobby filter on C0.
 */
using ru.evrevex.spades;

public class JoinRoomRequestCmd : BaseRequestCmd {

  private int bet;

  public JoinRoomRequestCmd(MainGameController mgc, int bet) : base("join_room", mgc) 
  {
    this.bet = bet;
  }

  public override string ToRequest()
  {
    return this.Cmd + "|" + bet;
  }
}
