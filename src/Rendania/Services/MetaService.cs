namespace Rendania.Services
{
    /// <summary>
    /// Empty base that marks meta-level services and adds nothing over Service.
    /// </summary>
    public abstract class MetaService : Service, IMetaService
    {
    }
}
