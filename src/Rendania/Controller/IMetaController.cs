/*
 * Exposes meta services and a method that destroys the controller itself.
 */
using Rendania.Services;

namespace Rendania.Controller
{
    public interface IMetaController
    {
        IMetaServices MetaServices { get; }

        void DestroyController();
    }
}
