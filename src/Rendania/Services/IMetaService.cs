/*
 * Marker interface for meta-level services such as MetaPerksService; it adds no members.
 */
namespace Rendania.Services
{
    public interface IMetaService : IService
    {
    }
}
