namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// Value 2 is not used; the numbers are stored, so keep them as they are.
    /// </summary>
    public enum WorkflowType
    {
        Start = 0,
        Stop = 1,
        Move = 3,
        Reset = 4,
        // The start-service flow; declared last so Start keeps its name.
        StartService = Start,
    }
}
