namespace DORLABEX.Logging
{
	/// <summary>
	/// The level Log.logLevel reports; the game only reads NONE.
	/// </summary>
	public enum LogLevel
	{
		NONE
	}
}
