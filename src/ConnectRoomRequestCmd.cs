/*
 * Serializes "connect_room|room"; the controller joins whatever text follows the first pipe.
 */
using ru.evrevex.spades;

public class ConnectRoomRequestCmd : BaseRequestCmd {

  private string room;

  public ConnectRoomRequestCmd(MainGameController mgc, string room) : base("connect_room", mgc) 
  {
    this.room = room;
  }

  public override string ToRequest()
  {
    return this.Cmd + "|" + this.room;
  }
}
