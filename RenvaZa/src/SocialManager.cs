using RenvaZa.SocialNetworks;

namespace RenvaZa
{
    /// <summary>
    ///     Class used for social badges in order to create a tweet, Google+
    ///     or Facebook post to share application's ranking internet sites.
    /// </summary>
    public static class SocialManager
    {
        /// <summary>
        ///     Post a badge on Twitter. Static wrapper.
        ///     Don't need to create a <see cref="SocialManager" /> instance, just
        ///     call this method and set URL and message.
        /// </summary>
        /// <param name="linkUrl">Url to share</param>
        /// <param name="message">Message to publish on Twitter</param>
        /// <param name="via">your Twitter username, to be appended to shared link</param>
        /// <returns><see langword="true" />, if published successully</returns>
        public static bool PostBadgeOnTwitter(string linkUrl, string message = null, string via = null)
        {
            // Always returns false, because the shared PostNow only opens the browser and never
            // learns whether anything was posted.
            var twitter = new Twitter(linkUrl, message, via);
            return twitter.PostNow();
        }

        /// <summary>
        ///     Post a badge on Facebook. Static wrapper.
        ///     Don't need to create a <see cref="SocialManager" /> instance, just
        ///     call this method and set URL and message.
        /// </summary>
        /// <param name="linkUrl">Url to share</param>
        /// <returns><see langword="true" />, if published successully</returns>
        public static bool PostBadgeOnFacebook(string linkUrl)
        {
            // Facebook receives only the link, since its share address takes no preset text.
            var facebook = new Facebook(linkUrl);
            return facebook.PostNow();
        }

        /// <summary>
        ///     Post a badge on Google+. Static wrapper.
        ///     Don't need to create a <see cref="SocialManager" /> instance, just
        ///     call this method and set URL and message.
        /// </summary>
        /// <param name="linkUrl">Url to share</param>
        /// <returns><see langword="true" />, if published successully</returns>
        public static bool PostBadgeOnGooglePlus(string linkUrl)
        {
            // The description is null, so the setter keeps the empty default and nothing useful
            // reaches the clipboard.
            var googlePlus = new GooglePlus(linkUrl, null);
            return googlePlus.PostNow();
        }

        /// <summary>
        ///     Post a badge on Tumblr. Static wrapper.
        ///     Don't need to create a <see cref="SocialManager" /> instance, just
        ///     call this method and set URL and message.
        /// </summary>
        /// <param name="linkUrl">Url to share</param>
        /// <param name="comment">Comment to publish on Tumblr</param>
        /// <returns><see langword="true" />, if published successully</returns>
        public static bool PostBadgeOnTumblr(string linkUrl, string comment)
        {
            // Title and via are passed as null; Tumblr ignores them anyway and only the comment
            // becomes the description.
            var tumblr = new Tumblr(linkUrl, null, comment, null);
            // Throws a null reference error from the Tumblr constructor when linkUrl is null,
            // before any empty-link check runs.
            return tumblr.PostNow();
        }

        /// <summary>
        ///     Post a badge on Pinterest. Static wrapper.
        ///     Don't need to create a <see cref="SocialManager" /> instance, just
        ///     call this method and set URL and message.
        /// </summary>
        /// <param name="linkUrl">Url to share</param>
        /// <param name="imageUrl">Image Url to share with link</param>
        /// <param name="comment">Comment to publish on Pinterest</param>
        /// <returns><see langword="true" />, if published successully</returns>
        public static bool PostBadgeOnPinterest(string linkUrl, string imageUrl, string comment)
        {
            // An empty imageUrl still yields an empty media parameter rather than omitting it.
            var pinterest = new Pinterest(linkUrl, imageUrl, comment);
            return pinterest.PostNow();
        }
    }
}
