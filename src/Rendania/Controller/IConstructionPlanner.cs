/*
 * Lets callers set up or cancel a plan and read its integer positions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Controller
{
    public interface IConstructionPlanner
    {
        void SetUp();
        void Cancel();
        List<Vector2Int> GetPositions();
    }
}
