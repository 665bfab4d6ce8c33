/// <summary>
/// Integer codes for audio commands: 0 plays and 1 stops.
/// </summary>
public class AudioEvents {

	public const int PLAY = 0;
	public const int STOP = 1;	
}
