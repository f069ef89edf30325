namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// Mobile key provider named in the key logs.
    /// </summary>
    public enum MobileKeyService
    {
        AssaAbloy
    }
}
