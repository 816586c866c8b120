/*
 * Answers questions about glades on the map, keyed either by a Vector2Int field or by a
 * GladeState, and lists every known glade state.
 */
using System;
using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Services {
public interface IGladesService : IGameService {
  /// <summary>
  /// These are declared as IObservable rather than Subject, so holders of this interface can
  /// subscribe to glade events but cannot push them.
  /// </summary>
  IObservable<Vector2Int> OnFieldMadeAccessible { get;  }
  IObservable<GladeState> OnGladeRevealed { get;  }

  List<GladeState> Glades { get; }

  GladeState GetGlade(Vector2Int pos);
  bool IsGlade(Vector2Int pos);
  bool IsInitialGlade(GladeState glade);
  bool IsNotInitialGlade(GladeState glade);
  bool IsDangerous(GladeState glade);
  bool IsForbidden(GladeState glade);
  DangerLevel GetDangerLevel(GladeState glade);
  string GetDebugGladeName(Vector2Int pos);
  Vector2Int GetFieldInTheMiddle(GladeState glade);
  float GetDistanceToOrigin(GladeState glade);
}
}
