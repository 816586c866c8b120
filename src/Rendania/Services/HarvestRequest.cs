using Rendania.Model;

namespace Rendania.Services
{
    // The harvest panel's pick: which natural resource to mark for cutting, or to clear the marks of.
    public class HarvestRequest
    {
        public readonly NaturalResourceModel model;
        public readonly bool isCancel;

        /// <summary>
        /// Both fields are readonly; another pick needs a new request.
        /// </summary>
        public HarvestRequest(NaturalResourceModel model, bool isCancel)
        {
            this.model = model;
            this.isCancel = isCancel;
        }
    }
}
