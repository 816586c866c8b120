/*
 * Marker interface that adds no members of its own to IService.
 */
namespace Rendania.Services
{
	public interface IExperimentalLogsService : IService
	{
	}
}
