/*
 * Checks that the Twitter share URL escapes each value so that characters such as & and ? inside a
 * value survive parsing.
 */
using System;
using System.Web;
using RenvaZa.SocialNetworks;
using Xunit;

namespace RenvaZa.Tests
{
    public class RenvaZaTests
    {
        [Fact]
        public void TwitterShareUrlKeepsEachValueWhole()
        {
            var twitter = new Twitter("https://example.com/dedupe?x=1&y=2", "Tom & Jerry", "me");
            twitter.ComposeUrl();

            // Parsing the query back proves that no value was split at its own & or =.
            var query = HttpUtility.ParseQueryString(new Uri(twitter.ShareUrl).Query);
            Assert.Equal("https://example.com/dedupe?x=1&y=2", query["url"]);
            Assert.Equal("Tom & Jerry", query["text"]);
            Assert.Equal("me", query["via"]);
        }
    }
}
