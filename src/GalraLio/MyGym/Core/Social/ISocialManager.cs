/*
 * Signs the player out of every social network; GameContext binds SocialManager here.
 */
namespace GalraLio.MyGym.Core.Social
{
    public interface ISocialManager
    {
        void SignOutEveryWhere();
    }
}
