// Stand-in for the Facebook SDK's result objects: plain holders for what FB (the stand-in) answers,
// implementing the result interfaces in src/Facebook.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public class ResultBase : IResult
    {
        private Dictionary<string, object> mResultDictionary = new Dictionary<string, object>();

        public ResultBase(string error, bool cancelled, string rawResult)
        {
            Error = error;
            Cancelled = cancelled;
            RawResult = rawResult;
        }

        public string Error { get; private set; }

        public IDictionary<string, object> ResultDictionary
        {
            get { return mResultDictionary; }
        }

        public string RawResult { get; private set; }

        public bool Cancelled { get; private set; }
    }

    public class LoginResult : ResultBase, ILoginResult
    {
        public LoginResult(string error, bool cancelled, string rawResult, AccessToken accessToken)
            : base(error, cancelled, rawResult)
        {
            AccessToken = accessToken;
        }

        public AccessToken AccessToken { get; private set; }
    }

    public class ShareResult : ResultBase, IShareResult
    {
        public ShareResult(string error, bool cancelled, string rawResult, string postId)
            : base(error, cancelled, rawResult)
        {
            PostId = postId;
        }

        public string PostId { get; private set; }
    }
}
