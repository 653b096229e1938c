using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Serialization
{
    /// <summary>
    /// Type resolver used when serialising and deserialising RF view models.
    /// </summary>
    public static class RFTypeResolver
    {
        /// <summary>
        /// A cache of assembly names against assemblies
        /// </summary>
        public static Dictionary<string, Assembly> _assemblyCache = null;

        /// <summary>
        /// Extension method for getting the referenced type, using the RF assembly cache.
        /// </summary>
        /// <param name="typeFullName">The full name of the type.</param>
        /// <param name="throwOnError">
        /// True to throw an exception if the type cannot be loaded, or false to return null. 
        /// Specifying false also suppresses some other exception conditions, but still 
        /// might throw an exception. For more information, see Exceptions in System.RuntimeType. 
        /// Failure to find an assembly might still cause an exception, not just TypeLoadException.
        /// </param>
        /// <remarks>This is the otherway of loading types, than using Type.GetType(typeFullName), for reasons that 
        /// Type.GetType cannot resolve an assembly name, if the assembly has already been loaded. i.e. Type.GetType
        /// is dependant on the current working directory to resolve the assembly name.</remarks>
        /// <returns>The found Type object, or null, if the type cannot be loaded.</returns>
        public static Type GetType(this string typeFullName, bool throwOnError = false)
        {
            // Assembly resolver calalback
            Func<AssemblyName, Assembly> assemblyResolver = ResolveAssembly;
            
            // Type resolver calalback
            Func<Assembly, string, bool, Type> typeResolver = ResolveType;
            
            // Resolve the type
            return Type.GetType(typeFullName, assemblyResolver, typeResolver, throwOnError);
        }

        /// <summary>
        /// Loads all the AppDomain as a dictionary, with 
        /// assembly names as the keys and assemblies as 
        /// the values
        /// </summary>
        private static void LoadAssemblyCache()
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            _assemblyCache = new Dictionary<string, Assembly>(assemblies.Count());
            
            foreach (var assembly in assemblies)
            {
                if (assembly == null) continue;
                var name = assembly.GetName().Name;
                // An AppDomain can hold several assemblies with the same simple name; the first
                // one enumerated is kept and later ones are skipped, so lookups never tell
                // versions apart.
                if (!_assemblyCache.ContainsKey(name))
                {
                    _assemblyCache.Add(name, assembly);
                }
            }
        }

        /// <summary>
        /// Gets the Assembly from Cache. If it is not found, the cache is reloaded and searched again.
        /// </summary>
        /// <param name="assemblyName">The name of the assembly</param>
        /// <returns>The Assemey if found</returns>
        private static Assembly GetFromCacheWithRetry(AssemblyName assemblyName)
        {
            // Only the simple name is used; the requested version, culture and public key token
            // play no part in the match.
            var assmName = assemblyName.Name;
            var assemblyInCache = GetFromCache(assmName);
            if (assemblyInCache != null)
            {
                return assemblyInCache;
            }
            
            // A miss rebuilds the whole cache, which picks up assemblies loaded since it was last
            // built. A name that never loads causes a rebuild on every request.
            LoadAssemblyCache();
            return GetFromCache(assmName);
        }

        /// <summary>
        /// Gets the Assembly from cache.
        /// </summary>
        /// <param name="assemblyName">The asssembly name to look for.</param>
        /// <returns>Returns the Assembly if found, null otherwise.</returns>
        private static Assembly GetFromCache(string assemblyName)
        {
            // The cache is built lazily on the first lookup.
            if (_assemblyCache == null)
            {
                LoadAssemblyCache();
            }

            // Keys use the default comparer, so assembly names match case-sensitively here.
            if (_assemblyCache.ContainsKey(assemblyName)) return _assemblyCache[assemblyName];

            return null;
        }

        /// <summary>
        /// Assembly resolver callback for Type.GetType(typeFullName).
        /// </summary>
        /// <param name="assembly">The name of the assembly</param>
        /// <returns>The Referenced Assembly.</returns>
        private static Assembly ResolveAssembly(AssemblyName assembly)
        {
            // Returning null lets Type.GetType report the failure according to its throwOnError
            // argument.
            return GetFromCacheWithRetry(assembly);
        }

        /// <summary>
        /// Type resolver callback for Type.GetType(typeFullName).
        /// </summary>
        /// <param name="assembly">The name of the assembly</param>
        /// <param name="typeName">The name of the type to load.</param>
        /// <param name="throwOnError">
        /// True to throw an exception if the type cannot be loaded, or false to return null. 
        /// Specifying false also suppresses some other exception conditions, but still 
        /// might throw an exception. For more information, see Exceptions in System.RuntimeType. 
        /// Failure to find an assembly might still cause an exception, not just TypeLoadException.
        /// </param>
        /// <returns>The found Type object, or null, if the type cannot be loaded.</returns>
        private static Type ResolveType(Assembly assembly, string typeName, bool throwOnError)
        {
            // A null or empty name gives null. When the type string names no assembly, lookup
            // falls back to Type.GetType. The third argument true makes both lookups ignore case.
            return string.IsNullOrEmpty(typeName) ? null : (assembly == null ? Type.GetType(typeName, throwOnError, true) : assembly.GetType(typeName, throwOnError, true));
        }
    }
}
