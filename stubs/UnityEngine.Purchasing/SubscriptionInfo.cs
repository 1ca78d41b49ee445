// Stand-in for Unity IAP's subscription facts (UnityEngine.Purchasing.SubscriptionInfo, Result):
// SubscriptionManager fills in the dates of a subscription paid on FakeStore; one without an expiry
// date in the future answers expired, that is, not subscribed.
using System;

namespace UnityEngine.Purchasing
{
    public enum Result { True, False }

    public class SubscriptionInfo
    {
        internal DateTime purchaseDate;
        internal DateTime expireDate;

        public Result isExpired() { return expireDate > DateTime.UtcNow ? Result.False : Result.True; }
        public DateTime getPurchaseDate() { return purchaseDate; }
        public DateTime getExpireDate() { return expireDate; }
    }
}
