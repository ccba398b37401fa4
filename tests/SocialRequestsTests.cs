// The social requests, injected by the game's binder as their missing caller would, reach the
// game-server stand-in and read back its status and data.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using GalraLio.MyGym.Core.Network;
using GalraLio.MyGym.Core.Network.Requests.Social;
using GalraLio.MyGym.Core.Social;
using GalraLio.MyGym.Core.Strange;
using GalraLio.MyGym.Logic.Core.Saves;
using Xunit;

/// <summary>
/// Sends each social request through the same injection and send path the game uses, against a
/// local game server, and checks the status and data each one reads back. Every test gets its own
/// server and game, started in the constructor and disposed afterwards. OtherPlayer posts to the
/// server directly to set up a second player's save and links. The requests are then made to meet
/// or clash with that state: taken ids, missing follows, repeated likes and linking conflicts.
/// </summary>
public class SocialRequestsTests : IDisposable
{
	/// <summary>
	/// Started in the field initializer so the constructor can pass its URL to the game; Dispose
	/// stops it after each test.
	/// </summary>
	readonly GameServer server = GameServer.Start(GameRun.FreePort());
	readonly GameContextView view;
	/// <summary>
	/// A second player's save in the base64 form the server stores and returns, so tests can
	/// compare raw saves as strings.
	/// </summary>
	static readonly string TheirSave = Convert.ToBase64String(Encoding.UTF8.GetBytes("their save"));

	public SocialRequestsTests()
	{
		view = GameRun.Start(server.Url);
		// Requests are sent only after the splash is hidden, so startup has finished and this
		// player has a client id on the server.
		Assert.True(GameRun.RunUntil(() => GameRun.Logged("Splash hidden.")));
	}

	public void Dispose() => server.Dispose();

	/// <summary>
	/// The struct and Enum constraint lets one helper serve requests whose status is
	/// GenericResponseStatus as well as SendFriendsStatus.
	/// </summary>
	TStatus Send<TStatus>(ApiRequest<TStatus> request) where TStatus : struct, Enum
	{
		// Fills the request's dependencies through the game's injector, since the request is
		// created here rather than by the binder.
		view.Binder.injector.Inject(request);
		var answer = request.SendAsync();
		// The answer finishes only while game frames run, so frames are pumped before Result is
		// read.
		Assert.True(GameRun.RunUntil(() => answer.IsCompleted));
		return answer.Result;
	}

	/// <summary>What another player does on the server: posts to a route directly.</summary>
	void OtherPlayer(string route, string body = "")
	{
		using var client = new HttpClient();
		// Blocks on the post and throws on any non-success code, so a failed setup stops the test
		// instead of leaving state that is silently wrong.
		client.PostAsync(server.Url + route, new StringContent(body, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
	}

	[Fact]
	public void EachSocialRequestReachesTheServerAndReadsItsAnswer()
	{
		// The other player is the first to save, which is why profile "1" in the follow and like
		// calls below means that player.
		OtherPlayer("api/save/other", "{\"data\":\"" + TheirSave + "\"}"); // the other player becomes profile "1"
		OtherPlayer("api/social/link/other/Facebook/fb9");
		// With true, the status also carries the raw save of whoever holds the account; here that
		// is the other player's id and save.
		var status = new GetSocialStatusRequest(SocialNetworkType.Facebook, "fb9", true);
		Assert.Equal(GenericResponseStatus.OK, Send(status));
		Assert.Equal(("other", TheirSave), (status.Data.Id, status.Data.RawSave));

		Assert.Equal(GenericResponseStatus.OK, Send(new LinkSocialNetworkRequest(SocialNetworkType.Facebook, "fb1", "Ann")));
		status = new GetSocialStatusRequest(SocialNetworkType.Facebook, "fb1", false);
		Assert.Equal(GenericResponseStatus.OK, Send(status));
		Assert.True(status.Data.IsLinked);
		// Linking fb1 binds it to this game's own client id.
		Assert.Equal(view.Binder.GetInstance<LocallySavedData>().ClientId, status.Data.Id);

		// Restoring fails with NotFound until a relink has bound g1 to this player.
		Assert.Equal(GenericResponseStatus.NotFound, Send(new RestoreSocialNetworkRequest(SocialNetworkType.GooglePlay, "g1")));
		Assert.Equal(GenericResponseStatus.OK, Send(new RelinkSocialNetworkRequest(SocialNetworkType.GooglePlay, "g1")));
		Assert.Equal(GenericResponseStatus.OK, Send(new RestoreSocialNetworkRequest(SocialNetworkType.GooglePlay, "g1")));
		Assert.Equal(GenericResponseStatus.OK, Send(new PostFriendsRequest(new List<string> { "f1", "f2" }, SocialNetworkType.Facebook)));

		// Unfollowing gives NotFound until there is a follow to undo.
		Assert.Equal(GenericResponseStatus.NotFound, Send(new UnfollowRequest("1")));
		Assert.Equal(GenericResponseStatus.OK, Send(new FollowRequest("1")));
		Assert.Equal(GenericResponseStatus.OK, Send(new UnfollowRequest("1")));
		// Each like adds one to the other player's count, so the first answer reads 1 and the
		// second reads 2.
		for (var likes = 1; likes <= 2; likes++)
		{
			var like = new PostLikeRequest("1");
			Assert.Equal(GenericResponseStatus.OK, Send(like));
			Assert.Equal(likes, like.Data.Likes);
		}

		var friends = new SendFriendsRequest(new UserSocialInfo { SocialNetwork = SocialNetworkType.Facebook, Id = "fb1", Name = "Ann", Friends = { "f1" } });
		Assert.Equal(SendFriendsStatus.OK, Send(friends));
		// After a friends send that returned OK there is no conflict to settle, so the follow-up
		// link request finds nothing.
		Assert.Equal(GenericResponseStatus.NotFound, Send(new PostLinkRequest(LinkSocialNetworkAction.SaveCurrent, SocialNetworkType.Facebook)));
	}

	[Theory]
	[InlineData(null, "fb9", SendFriendsStatus.Conflict)]        // 201: the account belongs to another player
	[InlineData("fb1", "fb2", SendFriendsStatus.AnotherIDUsed)]  // 403: this player is linked under another id
	public void SendFriendsMapsTheServersCodes(string linked, string account, SendFriendsStatus expected)
	{
		OtherPlayer("api/save/other", "{\"data\":\"" + TheirSave + "\"}");
		OtherPlayer("api/social/link/other/Facebook/fb9");
		if (linked != null)
			Assert.Equal(GenericResponseStatus.OK, Send(new LinkSocialNetworkRequest(SocialNetworkType.Facebook, linked, "Ann")));

		var request = new SendFriendsRequest(new UserSocialInfo { SocialNetwork = SocialNetworkType.Facebook, Id = account, Name = "Ann" });
		Assert.Equal(expected, Send(request));
		// Data is null in the second case, which the null-conditional turns into a null
		// ConflictedSave.
		Assert.Equal(linked == null ? TheirSave : null, request.Data?.ConflictedSave);
		if (linked != null) return;

		// The conflict is settled by taking the other player's save.
		Assert.Equal(GenericResponseStatus.OK, Send(new PostLinkRequest(LinkSocialNetworkAction.Restore, SocialNetworkType.Facebook)));
		// After the restore, fb9's raw save is still the other player's save, which is the one the
		// restore took.
		var status = new GetSocialStatusRequest(SocialNetworkType.Facebook, "fb9", true);
		Assert.Equal(GenericResponseStatus.OK, Send(status));
		Assert.Equal(TheirSave, status.Data.RawSave);
	}

	[Fact]
	public void NonAcceptableStatusIsMappedWithoutData()
	{
		OtherPlayer("api/social/link/other/Facebook/fb9");
		// fb9 is already linked to the other player, so linking it again is refused with Conflict.
		Assert.Equal(GenericResponseStatus.Conflict, Send(new LinkSocialNetworkRequest(SocialNetworkType.Facebook, "fb9", "Ann")));
		var like = new PostLikeRequest("99");
		// No profile "99" exists, so the like gets NotFound and leaves Data null instead of
		// half-filled.
		Assert.Equal(GenericResponseStatus.NotFound, Send(like));
		Assert.Null(like.Data);
	}
}
