// Stand-in for the app store behind Unity IAP (UnityEngine.Purchasing): the billing stand-in. It answers
// unpaid: initialisation succeeds, and every purchase fails with PaymentDeclined. Only a test's own call may
// set AnswerPaid; nothing in the game or the host sets it.
using UnityEngine;

namespace UnityEngine.Purchasing
{
    /// <summary>Stand-in only: the switch that decides how the store answers purchases.</summary>
    public static class StandInStore
    {
        /// <summary>
        /// False by default: every purchase is declined. Only a test's own call may set it true, and then it holds
        /// only in the world where it was set: a later world answers unpaid again.
        /// </summary>
        public static bool AnswerPaid;

        static StandInStore() { Host.WorldReset += () => AnswerPaid = false; }
    }
}
