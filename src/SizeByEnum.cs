/// <summary>
/// Two values; Width, being 0, is the default of an unset field.
/// </summary>
public enum SizeByEnum
{
	Width,
	Height
}
