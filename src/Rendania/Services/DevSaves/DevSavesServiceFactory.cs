/*
 * Returns the working dev saves service in debug mode and the empty release variant otherwise.
 */
namespace Rendania.Services.DevSaves
{
  public class DevSavesServiceFactory : Serviceable
  {
    public IDevSavesService Create()
    {
      if (IsDebugMode)
        return new DevSavesService();
      return new DevSavesServiceRelease();
    }
  }
}
