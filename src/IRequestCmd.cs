/// <summary>
/// A request to the Photon server: its command name and its text form "cmd|value|...".
/// </summary>
public interface IRequestCmd
{
	string Cmd { get; }

	string ToRequest();
}
