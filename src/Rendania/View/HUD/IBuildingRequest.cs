/*
 * A disposable request around a BuildingModel, with set-up, per-update and construction-text
 * calls.
 */
using System;
using Rendania.Buildings;

namespace Rendania.View.HUD
{
    public interface IBuildingRequest : IDisposable
    {
        BuildingModel Model { get; }
        void SetUp();
        void Update();
        string GetConstructionText();
    }
}
