#region UsingStatment
using UnityEngine.Purchasing;
#endregion

namespace GarmeRen
{
    // The names are parts of the cross-promotion URLs.
    public enum MpAdType
    {
        interstitial,
        banner
    }

    public interface IBuyListener
    {
        void OnBuyed(ProductType pt, string pID);
    }
}
