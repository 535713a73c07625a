/*
 * Confirms when the last built object is a MarketBlock, and on each such success also sets the
 * hard currency's lock state to true.
 */
using UnityEngine;
using Singleton;

public class IsAMarketBlock : ConditionContainer {

    public override bool Confirm(params object[] parameters) {
        var lastBuildedObject = Singleton<BuildController>.Instance.LastBuildedObject;
        if (lastBuildedObject is MarketBlock) {
            Singleton<EconomyController>.Instance.SetCurrencyLockState(Currency.Hard, true);
            return true;
        }
        return false;
    }

}
