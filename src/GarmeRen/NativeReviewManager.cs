/*
 * Shows a native alert that offers feedback by email, a store review page, or closing, from a
 * singleton kept across scenes. The button texts come from the caller, while the email address and
 * both store links are inspector fields.
 */
#region UsingStatment
using UnityEngine;
using PaperPlaneTools;
#endregion

namespace GarmeRen
{
    public class NativeReviewManager : Singleton<NativeReviewManager>
    {
        public string email;

        public string andLink;
        public string iosLink;

        #region Awake
        void Awake()
        {
            if (Singleton<NativeReviewManager>.Instance != this)
            {
                Destroy(gameObject);
            }
            else
            {
                DontDestroyOnLoad(gameObject);
            }
        }
        #endregion

        /// <summary>
        /// The neutral button opens an email draft and the negative button opens the store page.
        /// The positive close button has no handler.
        /// </summary>
        public void ShowNativeReview(string reviewTitle, string reviewDesc, string feedback, string review, string close)
        {
            new Alert(reviewTitle, reviewDesc)
                .SetNeutralButton(feedback, SendEmail)
                .SetNegativeButton(review, OpenMarketURL)
                .SetPositiveButton(close, null)
                .Show();
        }

        void OpenMarketURL()
        {
            if (Application.platform == RuntimePlatform.Android)
                Application.OpenURL(andLink);
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                Application.OpenURL(iosLink);
        }

        void SendEmail()
        {
            string body = string.Empty;
            string subject = string.Empty;

            // Subject and body are both empty, so the mail link carries only the address.
            Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
        }
    }
}
