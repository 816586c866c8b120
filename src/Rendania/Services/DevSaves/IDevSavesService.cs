/*
 * Declares a service contract that adds no members to IService.
 */
namespace Rendania.Services.DevSaves
{
  public interface IDevSavesService : IService
  {
  }
}
