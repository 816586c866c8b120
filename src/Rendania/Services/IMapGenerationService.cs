/*
 * Holds the map generator's random source, which callers seed through InitRandom. The type is
 * written as System.Random because this file imports both System and UnityEngine, where an
 * unqualified Random would be ambiguous.
 */
using System;
using Rendania.Controller;
using Rendania.Controller.Generator;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Services {
public interface IMapGenerationService : IGameService {
  System.Random MapRandom { get; }
  void SetMapGenerated();
  void InitRandom(int seed);
  System.Random CreateMapRandom();
}
}
