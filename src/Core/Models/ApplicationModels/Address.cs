/*
 * Postal address belonging to one user, with an active flag and the time of the last change.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Models.ApplicationModels
{
    public class Address
    {
        public int Id { get; set; }
        /// <summary>
        /// This is a string because it holds the AppUser key, which IdentityUser defines as a
        /// string.
        /// </summary>
        public string IdUser { get; set; }
        public string Street { get; set; }
        public string Neighborhood { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public bool Active { get; set; }
        public DateTime? DateModify { get; set; }

        [ForeignKey(nameof(IdUser))]
        public AppUser User { get; set; }
    }
}
