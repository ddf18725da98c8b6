using UnityEngine.EventSystems;

/// <summary>
/// アプリレビューへの誘導.
/// </summary>
public interface IAppReviewInvite : IEventSystemHandler
{
	void OnAppReviewInvite();
}
