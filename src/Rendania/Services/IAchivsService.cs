/*
 * Marker interface placing this service among the meta services; it adds no members.
 */
namespace Rendania.Services {
public interface IAchivsService : IMetaService {
}
}
