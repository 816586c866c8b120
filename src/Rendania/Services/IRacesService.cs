/*
 * Holds the race roster and tracks revealed races. Queries go by model, tag or name, and a Subject
 * fires with the RaceModel on reveal.
 */
using System.Collections.Generic;
using UniRx;
using Rendania.Buildings;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Services
{
    public interface IRacesService : IGameService
    {
        Subject<RaceModel> OnRaceRevealed { get; }
        /// <summary>
        /// Races is an array and ReaveledRaces a list of models, while GetRevealedRaces returns
        /// names as strings.
        /// </summary>
        RaceModel[] Races { get; }
        List<RaceModel> ReaveledRaces { get; }

        RaceModel GetRandom();
        bool HasRace(RaceModel model);
        bool HasRace(string race);
        bool IsMissing(RaceModel model);
        bool IsMissing(string race);
        bool IsRevealed(RaceModel model);
        bool IsRevealed(ModelTag tag);
        bool IsRevealed(string race);
        List<string> GetRevealedRaces();
        Sprite GetIconFor(WorkplaceModel workplace);
    }
}
