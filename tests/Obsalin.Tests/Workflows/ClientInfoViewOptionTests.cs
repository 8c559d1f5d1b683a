/*
 * Checks that ClientInfoViewOption reads a client info JSON token into its id and its view,
 * selector and web app parts. The first test parses a complete entry and checks the typed values
 * that come out. The second test shows what each part falls back to when fields are unknown, empty
 * or null.
 */
using Newtonsoft.Json.Linq;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Workflows;
using Obsalin.NETClient.Workflows.WebApps;
using Xunit;

namespace Obsalin.Tests.Workflows
{
    // A client info of the workflow server's configuration, as the view options service reads it.
    public class ClientInfoViewOptionTests
    {
        /// <summary>
        /// Each test builds its option through this helper, passing null as the second constructor
        /// argument.
        /// </summary>
        static ClientInfoViewOption Parse(string json) => new ClientInfoViewOption(JToken.Parse(json), null);

        [Fact]
        public void ParsesViewSelectorAndWebApp()
        {
            var option = Parse(@"{""id"":""ci1"",""view"":{""type"":""docview"",""focus"":""FORM"",""show"":""CONTENT_FORM""},
                ""selector"":{""docMask"":{""id"":5},""guids"":[""(A1)"",null]},
                ""webApp"":{""id"":""viewer"",""name"":""Viewer"",""namespace"":""sol"",""useSession"":true}}");

            Assert.Equal("ci1", option.Id);
            Assert.Equal(ClientInfoViewType.DocView, option.View.Type);
            Assert.Equal(ClientInfoViewFocus.Form, option.View.Focus);
            Assert.Equal(ClientInfoViewShow.ContentForm, option.View.Show);
            Assert.Equal(5, option.Selector.DocMask.Id);
            // The null entry in "guids" is expected to be dropped, so only "(A1)" remains.
            Assert.Equal(new[] { "(A1)" }, option.Selector.Guids);
            Assert.True(option.HasWebApp());
            Assert.Equal("sol", option.WebApp.AppNamespace);
            Assert.True(option.WebApp.UseObsalinSession);
        }

        [Fact]
        public void MissingPartsLeaveNoSelectorNoAppAndTheFeedFocus()
        {
            // Holds an unknown view type, no focus, an empty selector and a web app with a name
            // but no id.
            var option = Parse(@"{""id"":""ci2"",""view"":{""type"":""other""},""selector"":{},""webApp"":{""name"":""Nameless""}}");

            Assert.Null(option.View.Type);
            Assert.Equal(ClientInfoViewFocus.Feed, option.View.Focus);
            Assert.False(option.Selector.IsValid());
            // A web app object without an id counts as no web app, yet WebApp itself is still
            // built, as the next line reads it.
            Assert.False(option.HasWebApp());
            Assert.False(option.WebApp.UseObsalinSession);
            // An explicit null "webApp" leaves WebApp null, unlike a partial object.
            Assert.Null(Parse(@"{""id"":""ci3"",""webApp"":null}").WebApp);
        }
    }
}
