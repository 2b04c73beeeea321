/// <summary>
/// Three values; StartLine, being 0, is the default of an unset field.
/// </summary>
public enum CheckpointType
{
    StartLine,
    Checkpoint,
    FinishLine
}
