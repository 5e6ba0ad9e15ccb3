// Stand-in for the billing plug-in (app-store purchases). This is NOT the real billing service:
// nothing is charged and no store is contacted. It answers every request at once, and a purchase
// is only answered paid when AnswerPaid has been set to true (by a test's own code).

using UnityEngine;
using System.Collections.Generic;

public static class BillingService
{
    /// <summary>
    /// Answer given to purchases; false (not paid) unless a test sets it.
    /// </summary>
    public static bool AnswerPaid = false;

    // Products answered paid so far, in order, one entry per paid purchase.
    private static List<string> s_PaidProducts = new List<string>();

    /// <summary>
    /// Answers at once: paid only when AnswerPaid is true.
    /// </summary>
    public static void Purchase(string productId, System.Action<bool> answered)
    {
        bool paid = AnswerPaid;
        Debug.Log("BillingService (stand-in): purchase " + productId + (paid ? " paid" : " not paid"));

        if (paid)
            s_PaidProducts.Add(productId);

        answered(paid);
    }

    /// <summary>
    /// Answers at once with the products answered paid so far; none by default.
    /// </summary>
    public static void QueryPurchases(System.Action<string[]> answered)
    {
        Debug.Log("BillingService (stand-in): query purchases");
        answered(s_PaidProducts.ToArray());
    }
}
