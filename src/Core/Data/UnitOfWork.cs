/*
 * Hands out repositories that all share one ApplicationDbContext, so SaveAsync commits their
 * pending changes together. Each repository interface is resolved once by reflection and the
 * instance is then reused.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.Contracts;
using CrossCutting.Extensions;

namespace Core.Data
{
    public class UnitOfWork : IUnitOfWork
    {
        private readonly ApplicationDbContext _context;
        /// <summary>
        /// Cache keyed by the requested interface type, so repeated calls return the same instance.
        /// </summary>
        private readonly Dictionary<Type, object> _repositories = new Dictionary<Type, object>();

        public UnitOfWork(ApplicationDbContext context)
        {
            _context = context;
        }

        /// <summary>
        /// The data layer's class that implements the repository interface, on this unit's context.
        /// </summary>
        public TRepository GetRepository<TRepository>()
        {
            if (!_repositories.TryGetValue(typeof(TRepository), out var repository))
            {
                // This needs a concrete class in this assembly that implements the interface and
                // has a constructor taking the context, as every repository here does.
                var type = typeof(UnitOfWork).Assembly.FindType(t =>
                    t.IsClass && !t.IsAbstract && typeof(TRepository).IsAssignableFrom(t));
                repository = Activator.CreateInstance(type, _context);
                _repositories[typeof(TRepository)] = repository;
            }

            return (TRepository)repository;
        }

        public async Task SaveAsync()
        {
            try
            {
                await _context.SaveChangesAsync();
            }
            finally
            {
                // This runs even when saving throws, so afterwards the tracker is empty and any
                // unsaved changes are dropped.
                _context.ChangeTracker.Clear();
            }
        }
    }
}
