// Stand-in for the app store's billing (not a store): every purchase answers unpaid, printing the
// refusal and never calling back. Only a test's own call to SetPaysForTests makes it pay.
using System;
using UnityEngine;

public static class Billing
{
    static bool pays;

    public static void SetPaysForTests(bool value)
    {
        pays = value;
    }

    public static void Purchase(string product, Action on_success)
    {
        if (!pays)
        {
            Debug.Log("billing: " + product + " not paid");
            return;
        }
        Debug.Log("billing: " + product + " paid");
        on_success();
    }
}
