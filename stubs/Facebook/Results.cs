// Stand-in for the Facebook SDK's result types (Facebook.Unity): the answers given to the SDK's callbacks.
using System.Collections.Generic;

namespace Facebook.Unity {
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod {
        GET,
        POST,
        DELETE
    }

    public interface IResult {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IGraphResult : IResult {
        IList<object> ResultList { get; }
    }

    public interface IAppRequestResult : IResult {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    public interface ILoginResult : IResult {
        AccessToken AccessToken { get; }
    }

    /// <summary>
    /// One class answers login, graph and app request callbacks alike, with fields set only by this
    /// stub's FB.
    /// </summary>
    internal class Result : IGraphResult, IAppRequestResult, ILoginResult {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public IList<object> ResultList { get; set; }
        public string RequestID { get; set; }
        public IEnumerable<string> To { get; set; }
        public AccessToken AccessToken { get; set; }

        public Result() {
            RawResult = "{}";
            ResultDictionary = new Dictionary<string, object>();
            ResultList = new List<object>();
        }

        public override string ToString() {
            return RawResult;
        }
    }
}
