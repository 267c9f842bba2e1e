/*
 * Result contract: an error list, a way to add errors, and a success flag.
 */
using System.Collections.Generic;

namespace CrossCutting.Helpers
{
    public interface IGenericResult
    {
        bool Success { get; }
        List<string> Errors { get; set; }
        void AddError(string error);
    }
}
