namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// Error body of a failed issue mobile key call; read but not inspected.
    /// </summary>
    public class IssueKeyError
    {
    }
}
