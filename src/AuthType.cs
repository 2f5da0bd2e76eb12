/// <summary>
/// How the player signed in; stored and sent to the server as its int value.
/// </summary>
public enum AuthType
{
	ANONYMOUS,
	Custom,
	Facebook
}
