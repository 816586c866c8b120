/*
 * Tracks institutions: it registers and unregisters each one and records workers joining or
 * leaving it.
 */
using Rendania.Buildings;

namespace Rendania.Services
{
public interface IInstitutionsService : IGameService
{
  void Register(Institution institution);
  void Unregister(Institution institution);
  void WorkerJoined(Institution institution);
  void WorkerLeft(Institution institution);
}
}
