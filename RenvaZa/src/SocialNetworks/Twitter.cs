/*
 * Builds a tweet-intent link from a URL with optional text and via account, and opens it in the
 * browser; PostNow rejects a blank link before composing.
 */
using System;
using AbCommons.Helper;
using RenvaZa.SocialNetworks;
using RenvaZa.Utils.Exceptions;

namespace RenvaZa.SocialNetworks
{
    /// <summary>
    ///     Generate a URL to tweet and share a resource
    /// </summary>
    public class Twitter : SocialService
    {
        public Twitter(string linkUrl, string message, string via)
        {
            SocialNetwork = SocialNetwork.Twitter;
            LinkUrl = linkUrl;
            Message = message;

            // A blank via leaves Via at its inherited value.
            if (!String.IsNullOrWhiteSpace(via))
                Via = via;
        }

        public sealed override void ComposeUrl()
        {
            if (String.IsNullOrWhiteSpace(LinkUrl))
                return;

            var tshare = $"https://twitter.com/intent/tweet?url={LinkUrl}";

            if (!String.IsNullOrWhiteSpace(Message))
                tshare += "&text=" + Message;

            if (!String.IsNullOrWhiteSpace(Via))
                tshare += "&via=" + Via;

            ShareUrl = tshare;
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
