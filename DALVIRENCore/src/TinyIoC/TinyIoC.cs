namespace TinyIoC
{
    /// <summary>
    /// Defines what action TinyIoC should take when the register method is called but the type being registered
    /// has already been registered
    /// </summary>
    public enum DuplicateImplementationActions
    {
        /// <summary>
        /// Replace the existing registration
        /// </summary>
        RegisterSingle,

        /// <summary>
        /// Keep the existing registration and add another
        /// </summary>
        RegisterMultiple,

        /// <summary>
        /// Throw an exception at the point of registration
        /// </summary>
        Fail,
    }

    /// <summary>
    /// Defines what action TinyIoC should take when a named resolution fails
    /// </summary>
    public enum NamedResolutionFailureActions
    {
        /// <summary>
        /// Attempt to resolve unregistered type
        /// </summary>
        AttemptUnnamedResolution,

        /// <summary>
        /// Fail resolution
        /// </summary>
        Fail
    }
}
