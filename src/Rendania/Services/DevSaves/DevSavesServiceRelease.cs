/*
 * Empty dev saves service that the factory hands out outside debug mode; it adds nothing to
 * Service.
 */
namespace Rendania.Services.DevSaves
{
  public class DevSavesServiceRelease : Service, IDevSavesService
  {
  }
}
