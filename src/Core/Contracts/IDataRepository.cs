/*
 * An empty interface that declares no members for implementers to provide.
 */
namespace Core.Contracts
{
    public interface IDataRepository
    {
    }
}
