namespace Rendania.Services
{
    public interface IFireService : IGameService
    {
    }
}
