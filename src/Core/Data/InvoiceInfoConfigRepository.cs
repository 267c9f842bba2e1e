/*
 * Pairs invoice field configs with the value the given user last entered for each one. One query
 * loads the configs and a second loads all of the user's stored values. The two are then matched
 * in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Core.Contracts;
using Core.Models.ApplicationModels;
using Core.Models.ApplicationModels.Invoices;
using Microsoft.EntityFrameworkCore;

namespace Core.Data
{
    public class InvoiceInfoConfigRepository : GenericRepository<InvoiceInfoConfig>, IInvoiceInfoConfigRepository
    {
        public InvoiceInfoConfigRepository(ApplicationDbContext context) : base(context)
        {
        }

        /// <summary>
        /// Each config with the value the user gave for it on their latest order that has one.
        /// </summary>
        public async Task<IEnumerable<InvoiceInfoConfig>> GetWithUserPreviousValues(Expression<Func<InvoiceInfoConfig, bool>> filter,
            Func<IQueryable<InvoiceInfoConfig>, IOrderedQueryable<InvoiceInfoConfig>> orderBy, string includeProperties, string userId)
        {
            var configs = await Get(filter, orderBy, includeProperties);
            // Loads every value the user gave across all of their orders, newest order id first,
            // without tracking.
            var userValues = await (from value in _context.Set<InvoiceValueDetail>()
                                    join order in _context.Set<Order>() on value.IdOrder equals order.Id
                                    where order.IdUser == userId
                                    orderby order.Id descending
                                    select value).AsNoTracking().ToListAsync();

            foreach (var config in configs)
            {
                // FirstOrDefault takes the first match in that order. With values on orders 7 and
                // 12, the one from order 12 wins. The result is null when the user never gave a
                // value for this config.
                config.UserPreviousValue = userValues.FirstOrDefault(v => v.IdInvoiceInfoConfig == config.Id)?.Value;
            }

            return configs;
        }
    }
}
