namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// Mobile key status response; callers only pass it on.
    /// </summary>
    public class KeyStatusOutput
    {
    }
}
