/// <summary>
/// Three named options, TRUNCATED, DISABLED and NORMAL, numbered zero to two.
/// </summary>
public enum MoPubLocationAwareness
{
	TRUNCATED = 0,
	DISABLED = 1,
	NORMAL = 2,
}
