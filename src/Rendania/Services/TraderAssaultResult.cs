/*
 * Holds an assault's outcome: goods taken, stolen effects, consequence effects and villagers
 * killed.
 */
using System.Collections.Generic;
using Rendania.Model;
using Rendania.Model.Trade;

namespace Rendania.Services {

public class TraderAssaultResult {
    public List<Good> goods;
    public List<EffectModel> stolenEffects;
    public List<EffectModel> consequences;
    public int villagersKilled;
}

}
