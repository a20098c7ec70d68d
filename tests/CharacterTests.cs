/*
 * Checks the character through the HUD. A saved third-person setting is applied on entering, and
 * the pause menu's toggle switches to first person and saves it. While the attack is held, the
 * attack state plays only its own clip. Both tests enter through MatchTests' helpers.
 */
using System.Collections.Generic;
using ObveVo;
using StandIn;
using UnityEngine;
using Xunit;
using static MatchTests;

/// <summary>The player character's rules: the saved view and its switch in the pause, and the clips the states play.</summary>
public class CharacterTests
{
	[Fact]
	public void SavedViewIsAppliedAndThePauseSwitchesIt()
	{
		TestGame.Fresh();
		UserdataController.SetFirstView(false);
		EnterMatch();
		MobileSmoothFollow follow = Me.GetComponentInChildren<MobileSmoothFollow>();
		Assert.Equal(Me.transform, follow.target);
		Assert.False(Me.firstPerson);

		Do("click Canvas(Game)/Button(Pause)", "click Toggle(Setting)", "toggle Toggle(FirstView) off", "toggle Toggle(FirstView) on");
		Assert.True(Me.firstPerson);
		// In first person the follow script has no target.
		Assert.Null(follow.target);
		Assert.True(UserdataController.GetFirstView());
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void EachStatePlaysItsClipUntilItsEnd()
	{
		TestGame.Fresh();
		EnterMatch();
		var finished = new List<AnimatorType>();
		Me.playerRender.OnAnimationFinished += finished.Add;
		Do("press Button(Acttact)");
		Assert.Equal(REPlayerState.IdleAttack, Me.playerRender.PlayerState);
		Driver.Run(1f);
		Do("release Button(Acttact)");
		Assert.Equal(REPlayerState.Idle, Me.playerRender.PlayerState);
		Assert.NotEmpty(finished);
		Assert.All(finished, t => Assert.Equal(AnimatorType.IDLE_ATTACK, t));
		Assert.Empty(Driver.Errors);
	}
}
