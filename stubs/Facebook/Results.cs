// Stand-in for the Facebook SDK's result objects: plain holders for what FB (the stand-in) answers,
// implementing the result interfaces in src/Facebook. The raw answer is the dictionary as JSON (empty when
// there is nothing in it).
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
    public class ResultBase : IResult
    {
        public ResultBase(string error, bool cancelled, IDictionary<string, object> result)
        {
            Error = error;
            Cancelled = cancelled;
            ResultDictionary = result;
            RawResult = result.Count == 0 ? string.Empty : JsonSerializer.Serialize(result);
        }

        public string Error { get; }

        public IDictionary<string, object> ResultDictionary { get; }

        public string RawResult { get; }

        public bool Cancelled { get; }
    }

    public class LoginResult : ResultBase, ILoginResult
    {
        public LoginResult(string error, bool cancelled, IDictionary<string, object> result)
            : base(error, cancelled, result)
        {
            AccessToken = result.ContainsKey("access_token") ? new AccessToken() : null;
        }

        public AccessToken AccessToken { get; }
    }

    public class ShareResult : ResultBase, IShareResult
    {
        public ShareResult(string error, bool cancelled, IDictionary<string, object> result)
            : base(error, cancelled, result)
        {
        }

        public string PostId
        {
            get { return ResultDictionary.TryGetValue("postId", out object id) ? (string)id : null; }
        }
    }
}
