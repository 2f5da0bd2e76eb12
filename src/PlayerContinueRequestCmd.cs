/*
 * Uses command name "9"; the controller raises event 10 wrapping this empty table.
 */
using ru.evrevex.spades;
using ExitGames.Client.Photon;

public class PlayerContinueRequestCmd : BaseRequestCmd
{
  public PlayerContinueRequestCmd(MainGameController mgc) : base("9", mgc)
  {

  }

  public Hashtable ToHashtable()
  {
    return new Hashtable();
  }
}
