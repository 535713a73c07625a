/// <summary>
/// Names two states, Batch and UnBatch; an unset BatchTypes defaults to Batch, its zero value.
/// </summary>
public enum BatchTypes
{
    Batch,
    UnBatch
}
