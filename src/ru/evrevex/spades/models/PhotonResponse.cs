/*
 * Plain holder pairing an event name with an array of content objects.
 */
namespace ru.evrevex.spades.models
{
	public class PhotonResponse
	{
		public PhotonResponse ()
		{
		}

		public string nameEvent {get;set;}
		public object[] content {get;set;}
	}
}
