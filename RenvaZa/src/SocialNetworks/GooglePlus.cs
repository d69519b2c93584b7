/*
 * Builds a Google+ share link for a URL and opens it in the browser, either through PostNow, which
 * rejects a blank link first, or through Share, which can also copy the description to the
 * clipboard and raises the shared event.
 */
using System;
using AbCommons.Helper;
using RenvaZa.Utils.Exceptions;
using System.Windows;

namespace RenvaZa.SocialNetworks
{
    /// <summary>
    ///     Generate a URL to share a resource on Google+
    /// </summary>
    public class GooglePlus : SocialService
    {
        public GooglePlus(string linkUrl, string description)
        {
            SocialNetwork = SocialNetwork.GooglePlus;
            LinkUrl = linkUrl;
            Description = description;
            ShouldCopyMessageToClipboardOnClick = true;
        }

        public sealed override void ComposeUrl()
        {
            ShareUrl = String.Format("https://plus.google.com/share?url={0}", LinkUrl);
        }

        public override bool PostNow()
        {
            if (String.IsNullOrWhiteSpace(LinkUrl))
                throw new EmptyUrlException();

            ComposeUrl();
            InternetHelper.OpenUrl(ShareUrl);

            return false;
        }

        /// <summary>
        /// Because of new, this runs only through a GooglePlus-typed reference; it opens ShareUrl
        /// as already set, and a copied Description must be non-null for Uri.UnescapeDataString.
        /// </summary>
        public new void Share()
        {
            // Copy to Clipboard if it's true
            if (ShouldCopyMessageToClipboardOnClick)
            {
                Clipboard.SetText(Uri.UnescapeDataString(Description));
                CopiedDescriptionToClipboard = true;
            }
            else
                CopiedDescriptionToClipboard = false;

            // Open the URL
            InternetHelper.OpenUrl(ShareUrl);

            // Invoke the corresponding event
            InvokeShared(new SharedEventArgs(CopiedDescriptionToClipboard));
        }
    }
}
