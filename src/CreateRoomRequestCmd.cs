/*
 * Serializes "create_room|bet|mode"; the controller parses both numbers back and treats any
 * nonzero mode as true.
 */
using ru.evrevex.spades;

public class CreateRoomRequestCmd : BaseRequestCmd {

  private int bet;
  private int mode;

  public CreateRoomRequestCmd (MainGameController mgc, int bet, int mode = 0) : base ("create_room", mgc) 
  {
    this.bet = bet;
    this.mode = mode;
  }

  public override string ToRequest()
  {
    return this.Cmd + "|" + this.bet + "|" + this.mode;
  }
}
