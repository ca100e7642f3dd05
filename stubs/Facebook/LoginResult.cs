// Stand-in for the Facebook SDK's result types (Facebook.Unity: IResult, ILoginResult): what a log-in answers.
namespace Facebook.Unity
{
    /// <summary>Any SDK answer.</summary>
    public interface IResult
    {
        string Error { get; }
    }

    /// <summary>A log-in answer: the token on success, else an error.</summary>
    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    internal class LoginResult : ILoginResult
    {
        internal LoginResult(AccessToken token, string error)
        {
            AccessToken = token;
            Error = error;
        }

        public AccessToken AccessToken { get; private set; }
        public string Error { get; private set; }
    }
}
