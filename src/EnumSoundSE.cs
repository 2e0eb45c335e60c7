/// <summary>
/// Sound effect numbers that have a name. Most calls pass the number itself.
/// </summary>
public class EnumSoundSE {
	// The hammer blow.
	public const int se_cha = 62;
}
