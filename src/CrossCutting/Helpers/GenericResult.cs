/*
 * Operation result that collects error messages. It counts as a success exactly while the error
 * list is empty.
 */
using System.Collections.Generic;

namespace CrossCutting.Helpers
{
    public class GenericResult : IGenericResult
    {
        public GenericResult()
        {
        }

        /// <summary>
        /// Starts as a failure that carries this one error.
        /// </summary>
        public GenericResult(string error)
        {
            AddError(error);
        }

        public List<string> Errors { get; set; } = new List<string>();

        public virtual bool Success => Errors.Count == 0;

        public void AddError(string error)
        {
            Errors.Add(error);
        }
    }
}
