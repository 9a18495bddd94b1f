// Stand-in for Facebook SDK types that the SDK files in src/Facebook name but the game never uses:
// names only.
namespace Facebook.Unity
{
    public interface IFacebook
    {
    }

    public interface IFacebookCallbackHandler
    {
    }

    public interface IAppInviteResult : IResult
    {
    }

    public class AccessToken
    {
    }
}
