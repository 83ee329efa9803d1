/*
 * Holds inspector references to a banner view and an interstitial view. Its button handler has an
 * empty body.
 */
using UnityEngine;

namespace GarmeRen
{
    public class TestCrossPromotion : MonoBehaviour
    {
        public CrossBanner crossBanner;
        public CrossIntersitial crossIntersitial;

        public void OnPressedasdf()
        {

        }
    }
}
