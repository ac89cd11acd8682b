// Stand-in for the Duoku billing SDK. No payment can be made here: Pay answers unpaid unless a
// test has set NextPaymentSucceeds for the next call.
using System;
using UnityEngine;

public class DuokuPayResult
{
    public bool Success;
}

public class DuokuApi
{
    public static readonly DuokuApi Instance = new DuokuApi();

    // Set only by tests; Pay uses it once and clears it.
    public bool NextPaymentSucceeds { get; set; }

    public void Pay(int money, string orderNumber, string productName, int exchangeRate, string desc,
        Action<DuokuPayResult> callback)
    {
        bool paid = NextPaymentSucceeds;
        NextPaymentSucceeds = false;
        Debug.Log(string.Format("Duoku pay {0} ({1} {2}, order {3}): {4}", money, exchangeRate, productName,
            orderNumber, paid ? "paid" : "not paid"));
        if (callback != null)
        {
            callback(new DuokuPayResult { Success = paid });
        }
    }
}
