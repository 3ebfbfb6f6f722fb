// Stand-in for the Facebook SDK for Unity's result types and access token (Facebook.Unity):
// every answer is a cancelled one with no token.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IAccessTokenRefreshResult : IResult { AccessToken AccessToken { get; } }
    public interface IAppLinkResult : IResult { string Url { get; } }
    public interface IShareResult : IResult { string PostId { get; } }
    public interface IAppInviteResult : IResult { }
    public interface IAppRequestResult : IResult { }
    public interface IGraphResult : IResult { }

    class CancelledResult : ILoginResult, IAccessTokenRefreshResult, IAppLinkResult, IShareResult, IAppInviteResult, IAppRequestResult, IGraphResult
    {
        public string Error { get { return null; } }
        public bool Cancelled { get { return true; } }
        public string RawResult { get { return string.Empty; } }
        public AccessToken AccessToken { get { return null; } }
        public string Url { get { return string.Empty; } }
        public string PostId { get { return null; } }
    }

    public class AccessToken
    {
        /// <summary>
        /// Never set in this stub, so it is always null; in the SDK it holds the logged-in user's
        /// token.
        /// </summary>
        public static AccessToken CurrentAccessToken { get; private set; }

        public string TokenString { get; private set; }
        public DateTime ExpirationTime { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
        public string UserId { get; private set; }
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            return global::MiniJSON.Json.Deserialize(json);
        }
    }
}
