/*
 * Base for queued request commands: stores the command name that PhotonMultiplayerController
 * switches on, plus the MainGameController; subclasses override ToRequest to serialize arguments.
 */
using ru.evrevex.spades;

public class BaseRequestCmd : IRequestCmd  {

	private string cmd;
	private MainGameController controller;

	public BaseRequestCmd(string cmd, MainGameController mgc) {
		this.cmd = cmd;
		this.controller = mgc;
	}

	public string Cmd {
		get {
			return cmd;
		}
	}

	public MainGameController Controller {
		get {
			return controller;
		}
	}

	public virtual string ToRequest() {		
		return "base toRequest()";
	}
}
