using System;
using AbCommons.Helper;
using RenvaZa.Utils.Exceptions;
using System.Windows;

namespace RenvaZa.SocialNetworks
{
    /// <summary>
    ///     Generate a URL to share a resource on Facebook
    /// </summary>
    public class Facebook : SocialService
    {
        public Facebook(string linkUrl)
        {
            SocialNetwork = SocialNetwork.Facebook;
            LinkUrl = linkUrl;
        }

        public sealed override void ComposeUrl()
        {
            ShareUrl = "https://www.facebook.com/sharer/sharer.php?u=" + LinkUrl;
        }

        public override bool PostNow()
        {
            if (String.IsNullOrWhiteSpace(LinkUrl))
                throw new EmptyUrlException();

            ComposeUrl();
            InternetHelper.OpenUrl(ShareUrl);

            // Success is unknown after handing off to the browser, so false is returned.
            return false;
        }

        /// <summary>
        /// Hides the base Share, so it only runs when the variable's static type is Facebook.
        /// </summary>
        public new void Share()
        {
            // Copy description to clipboard if auto-copy is enabled:
            // Facebook does not accept preset text
            if (ShouldCopyMessageToClipboardOnClick)
            {
                // Clipboard access requires an STA thread, as WPF does.
                Clipboard.SetText(Uri.UnescapeDataString(Description));
                CopiedDescriptionToClipboard = true;
            }
            else
            {
                CopiedDescriptionToClipboard = false;
            }

            // Open the URL
            InternetHelper.OpenUrl(ShareUrl);

            // Invoke the corresponding event
            InvokeShared(new SharedEventArgs(CopiedDescriptionToClipboard));
        }
    }
}
