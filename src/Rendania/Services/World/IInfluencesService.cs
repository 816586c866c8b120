/*
 * Declares influence queries over InfluenceState values: a float ratio and an int amount, faction
 * activity, the player's own state, states in order, and player rewards as MetaCurrency. A Subject
 * of Unit signals changes.
 */
using System.Collections.Generic;
using Rendania.Model;
using Rendania.WorldMap;
using UniRx;

namespace Rendania.Services.World {
public interface IInfluencesService : IService {

  Subject<Unit> OnInfluenceChange { get; }

  float GetInfluencesRatio(InfluenceState state);
  int GetInfluenceFor(InfluenceState state);
  bool IsFactionActive(InfluenceState faction);
  InfluenceState GetPlayersInfluence();
  List<MetaCurrency> CalculatePlayerRewards();
  IEnumerable<InfluenceState> GetOrderedStates();

}
}
