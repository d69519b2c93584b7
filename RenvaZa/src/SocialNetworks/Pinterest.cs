using System;
using AbCommons.Helper;
using RenvaZa.Utils.Exceptions;

namespace RenvaZa.SocialNetworks
{
    /// <summary>
    ///     Generate a URL to share a resource on Pinterest
    /// </summary>
    public class Pinterest : SocialService
    {
        public Pinterest(string linkUrl, string imageUrl, string comment)
        {
            SocialNetwork = SocialNetwork.Pinterest;
            LinkUrl = linkUrl;
            ImageUrl = imageUrl;
            Description = comment;
        }

        public sealed override void ComposeUrl()
        {
            // Each value is escaped as a query value by its setter.
            ShareUrl = "http://pinterest.com/pin/create/button/?url=" +
                       LinkUrl +
                       "&media=" + ImageUrl +
                       "&description=" + Description;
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
