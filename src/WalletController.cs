/*
 * Creates a wallet's view controller and hides the view while the wallet is locked.
 */
using UnityEngine;

public class WalletController : CashController {

    public WalletController (ICash model , CashView view) : base (model , view)
    {
        Wallet cash = model as Wallet;
        if (cash.IsUnlocked == false)
        {
            view.Display(false);
        }
    }
}
