/*
 * Declares two lookups that take a good name and return lists of building models, one for sources
 * and one for institution sinks.
 */
using System.Collections.Generic;
using Rendania.Buildings;

namespace Rendania.Services {
public interface IStaticRecipesService : IMetaService {

  List<BuildingModel> GetSourcesFor(string goodName);
  List<BuildingModel> GetInstitutionsSinksFor(string goodName);

}
}
