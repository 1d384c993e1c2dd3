// Stand-in for Unity IAP (UnityEngine.Purchasing): not the package. The failure reasons that the
// publisher SDK stand-in reports, since no store is reachable here.
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
    }
}
