/// <summary>
/// Two values; Next, being 0, is the default of an unset field.
/// </summary>
public enum State
{
	Next,
	Restart
}
