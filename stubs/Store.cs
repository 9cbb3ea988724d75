// Stand-in for the in-app store: no real payments; it answers unpaid unless a test says otherwise.
using System;
using UnityEngine;

public static class Store
{
    // Set only by a test's own code; nothing in the game, the example or the saved settings sets it.
    public static bool AnswerPaid;

    public static void Buy(string productId, Action<string> onPaid)
    {
        if (!AnswerPaid)
        {
            Debug.Log("Store: " + productId + " not paid");
            return;
        }
        Debug.Log("Store: " + productId + " paid");
        onPaid(productId);
    }
}
