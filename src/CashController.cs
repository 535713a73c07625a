/*
 * Binds one ICash model to one CashView. The constructor sets the view's icon and shows the
 * current amount, and Update shows it again. Subscribe hooks Update to the CashAmountChanged event
 * for the model's currency, Unsubscribe removes it, and a flag guards against subscribing twice.
 */
using UnityEngine;
using System;

public class CashController
{
    protected CashView view;
    protected ICash model;

    protected static int DebugID;
    protected int InstanceID;

    protected bool Subscribed;

    /// <summary>
    /// The static counter gives each controller a distinct InstanceID, which appears in the
    /// double-subscribe log.
    /// </summary>
    public CashController(ICash model, CashView view)
    {
        DebugID++;
        InstanceID = DebugID;
        this.view = view;
        this.model = model;

        view.Initialize(model.Currency);

        view.UpdateField(model.Amount);
    }
       

	public GameObject GetCashViewGO()
	{
		return view.gameObject ;
	}

    public virtual void Update()
    {
        view.UpdateField(model.Amount);
    }

    public void Subscribe ()
    {
        if (Subscribed)
        {
            Debug.LogException(new Exception(InstanceID + " is Already Subscribed"));
            return;
        }

        // The method group binds to the virtual Update, so the event calls a subclass's override.
        EventAggregator.CashAmountChanged(model.Currency).Subscribe(Update);
        Subscribed = true;
    }

    public void Unsubscribe (bool Immediately = true)
    {
        if (Immediately)
        {
            EventAggregator.CashAmountChanged(model.Currency).Unsubscribe(Update);

        }
        else { 
            EventAggregator.CashAmountChanged(model.Currency).UnsubscribeDelayed(Update);
        }
        Subscribed = false;
    }

}
