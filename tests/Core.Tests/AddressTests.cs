/*
 * Tests AddressService against MallDatabase. Reading by id loads the user and hides inactive
 * addresses. Updating from a helper changes only the fields it sets, stamps DateModify, and
 * reports a failed save as one error instead of throwing.
 */
using System.Threading.Tasks;
using Core.Business.Services;
using Core.Models.ApplicationModels;
using CrossCutting.Helpers;
using Xunit;

namespace Core.Tests
{
    public class AddressTests
    {
        [Fact]
        public async Task ActiveAddressComesWithItsUserAndInactiveOneIsNotFound()
        {
            using var db = new MallDatabase();
            // Stored as inactive, so GetByIdAsync must return null for it.
            var inactive = new Address { IdUser = MallDatabase.UserId, Street = "Vieja 1", Active = false };
            db.Store(inactive);
            var service = new AddressService(db.UnitOfWork, null);

            Assert.Equal("Ana", (await service.GetByIdAsync(db.Address.Id)).User.FirstName);
            Assert.Null(await service.GetByIdAsync(inactive.Id));
        }

        [Fact]
        public async Task UpdateFromHelperChangesOnlyTheGivenFieldsAndCollectsSaveErrors()
        {
            using var db = new MallDatabase();
            var service = new AddressService(db.UnitOfWork, null);
            var address = await service.GetByIdAsync(db.Address.Id);

            var result = await service.UpdateAddressFromUpdateHelper(address, new AddressUpdateHelper { Street = "Hidalgo 5", ZipCode = "44200" });
            // No row with id 999 exists, so this save fails and its result carries exactly one
            // error.
            var missing = await service.UpdateAddressFromUpdateHelper(new Address { Id = 999, IdUser = MallDatabase.UserId }, new AddressUpdateHelper { City = "León" });

            var stored = db.Find<Address>(db.Address.Id);
            Assert.True(result.Success);
            // The helper sets no City, so the stored city keeps its earlier value.
            Assert.Equal(("Hidalgo 5", "44200", "Guadalajara"), (stored.Street, stored.ZipCode, stored.City));
            Assert.NotNull(stored.DateModify);
            Assert.False(missing.Success);
            Assert.Single(missing.Errors);
        }
    }
}
