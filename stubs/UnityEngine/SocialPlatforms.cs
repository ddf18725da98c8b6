// Stand-in for Unity's UnityEngine.SocialPlatforms: the code only names the namespace; no social platform is signed in.
namespace UnityEngine.SocialPlatforms
{
	public enum UserScope { Global, FriendsOnly }
}
