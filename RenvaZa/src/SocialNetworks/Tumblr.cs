/*
 * Builds a Tumblr share link from a URL without its scheme plus a description, and opens it in the
 * browser; PostNow rejects a blank link, composes the URL and opens it.
 */
using System;
using AbCommons.Helper;
using RenvaZa.Utils.Exceptions;

namespace RenvaZa.SocialNetworks
{
    /// <summary>
    ///     Generate a URL to share a resource on Tumblr
    /// </summary>
    public class Tumblr : SocialService
    {
        public Tumblr(string linkUrl, string title, string comment, string via)
        {
            SocialNetwork = SocialNetwork.Tumblr;

            // Only a leading scheme is cut off.
            if (linkUrl.StartsWith("https://"))
                LinkUrl = linkUrl.Substring(8);
            else if (linkUrl.StartsWith("http://"))
                LinkUrl = linkUrl.Substring(7);
            else
                LinkUrl = linkUrl;

            Description = comment;
        }

        public sealed override void ComposeUrl()
        {
            // With a blank link or description ShareUrl is left as it was, so PostNow then opens
            // that earlier value.
            if (String.IsNullOrWhiteSpace(LinkUrl) ||
                String.IsNullOrWhiteSpace(Description))
                return;

            ShareUrl = "https://www.tumblr.com/share/link" +
                       String.Format("?url={0}", LinkUrl) +
                       String.Format("&description={0}", Description);
        }

        public override bool PostNow()
        {
            if (String.IsNullOrWhiteSpace(LinkUrl))
                throw new EmptyUrlException();

            ComposeUrl();
            InternetHelper.OpenUrl(ShareUrl);

            return false;
        }
    }
}
