// Stand-in for the Facebook SDK's result types (Facebook.Unity: IResult, ILoginResult): what a log-in answers.
// The game reads nothing from it (the token is AccessToken.CurrentAccessToken), so it carries nothing.
namespace Facebook.Unity
{
    /// <summary>Any SDK answer.</summary>
    public interface IResult
    {
    }

    /// <summary>A log-in answer.</summary>
    public interface ILoginResult : IResult
    {
    }

    internal class LoginResult : ILoginResult
    {
    }
}
