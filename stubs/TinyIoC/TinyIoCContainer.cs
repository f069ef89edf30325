// Stand-in for TinyIoC's container: registrations map an interface to a class built once,
// on first Resolve, with its parameterless constructor.
using System;
using System.Collections.Generic;

namespace TinyIoC
{
    public sealed class TinyIoCContainer
    {
        public static TinyIoCContainer Current { get; } = new TinyIoCContainer();

        readonly Dictionary<Type, Lazy<object>> registrations = new Dictionary<Type, Lazy<object>>();

        /// <summary>
        /// Returns nothing and builds the implementation only through its parameterless
        /// constructor, whereas TinyIoC's Register returns RegisterOptions and injects constructor
        /// dependencies.
        /// </summary>
        public void Register<RegisterType, RegisterImplementation>()
            where RegisterType : class
            where RegisterImplementation : class, RegisterType, new()
        {
            lock (registrations)
                registrations[typeof(RegisterType)] = new Lazy<object>(() => new RegisterImplementation());
        }


        public bool CanResolve<ResolveType>() where ResolveType : class
        {
            lock (registrations)
                return registrations.ContainsKey(typeof(ResolveType));
        }

        public ResolveType Resolve<ResolveType>() where ResolveType : class
        {
            if (TryResolve(out ResolveType resolved))
                return resolved;
            throw new InvalidOperationException("Unable to resolve type: " + typeof(ResolveType).FullName);
        }

        public bool TryResolve<ResolveType>(out ResolveType resolvedType) where ResolveType : class
        {
            Lazy<object> registration;
            lock (registrations)
                registrations.TryGetValue(typeof(ResolveType), out registration);
            resolvedType = registration?.Value as ResolveType;
            return resolvedType != null;
        }
    }
}
