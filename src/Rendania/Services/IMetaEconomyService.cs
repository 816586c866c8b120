/*
 * Meta-currency ledger: amounts are read as totals or per cycle, by model or by name, and added,
 * removed or checked with Have, either singly or as MetaCurrencyRef arrays. Other methods derive
 * the currency a world field offers from the field's state, nearness and difficulty, and map goods
 * to meta currencies and gains.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Meta;
using Rendania.WorldMap;
using UnityEngine;

namespace Rendania.Services {
public interface IMetaEconomyService : IMetaService {
  int GetAmount(MetaCurrencyModel model);
  int GetAmount(string name);

  int GetCycleAmount(MetaCurrencyModel model);
  int GetCycleAmount(string name);

  void Add(MetaCurrency currency);
  void Remove(MetaCurrency currency);
  void Remove(MetaCurrencyRef[] currencies);


  bool Have(MetaCurrency currency);
  bool Have(MetaCurrencyRef[] currency);
  MetaCurrency GetCurrencyFor(WorldFieldState field, bool isNearby, DifficultyModel difficulty);
  MetaCurrency GetCurrencyOnField(WorldFieldState field, MetaCurrencyRef currency, DifficultyModel difficulty);
  List<MetaCurrency> GetCurrenciesFor(Vector3Int cubicPos, DifficultyModel difficulty);
  /// <summary>
  /// LevelState is written as Model.State.LevelState because that namespace is not imported; from
  /// inside Rendania.Services the name resolves to Rendania.Model.State.
  /// </summary>
  bool IsLastLevel(Model.State.LevelState state);

  bool IsMetaCurrency(GoodModel good);
  MetaCurrencyModel GetMetaCurrency(GoodModel good);

  int GetGainFor(GoodRef good, DifficultyModel difficulty);
  int GetGainFor(Good good, DifficultyModel difficulty);
}
}
