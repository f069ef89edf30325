namespace TinyIoC
{
    /// <summary>
    /// Defines what TinyIoC does when asked to resolve a type that was never registered. Registered
    /// types are always used first, whichever action is chosen.
    /// </summary>
    public enum UnregisteredResolutionActions
    {
        /// <summary>
        /// Attempt to resolve type, even if the type isn't registered.
        /// 
        /// Registered types/options will always take precedence.
        /// </summary>
        AttemptResolve,

        /// <summary>
        /// Fail resolution if type not explicitly registered
        /// </summary>
        Fail,

        /// <summary>
        /// Attempt to resolve unregistered type if requested type is generic
        /// and either GenericConstraint and/or GenericParameterConstraint are satisfied by default.
        /// </summary>
        GenericsOnly
    }
}
