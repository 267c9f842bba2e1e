/*
 * Returns the first type in the assembly that matches the predicate, or null when none does.
 */
using System;
using System.Linq;
using System.Reflection;

namespace CrossCutting.Extensions
{
    public static class AssemblyExtensions
    {
        public static Type FindType(this Assembly assembly, Func<Type, bool> predicate)
        {
            return assembly.GetTypes().FirstOrDefault(predicate);
        }
    }
}
