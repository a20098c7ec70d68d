/*
 * Checks that NotificationCenter posts reach the handlers registered on the NotificationObserver
 * singleton. Two handlers on one name each get the sender and args. Posting "BeDamaged", which has
 * no handlers here, calls nothing. Destroying the observer clears mInstance and removes its
 * handlers, and posting a name never registered throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

public class NotificationTests
{
	[Fact]
	public void ObserverHandlersReceivePostsUntilTheObserverIsDestroyed()
	{
		TestGame.Fresh();
		var observer = new GameObject("Observer").AddComponent<NotificationObserver>();
		Assert.Same(observer, NotificationObserver.mInstance);
		var got = new List<(object, EventArgs)>();
		observer.AddEventHandler("Respawn", (s, e) => got.Add((s, e)));
		observer.AddEventHandler("Respawn", (s, e) => got.Add((s, e)));

		var args = new BossDamageArgs { viewID = 3, damage = 9 };
		NotificationCenter.GetInstance().PostNotification("Respawn", "sender", args);
		NotificationCenter.GetInstance().PostNotification("BeDamaged");
		Assert.Equal(new[] { ((object)"sender", (EventArgs)args), ("sender", args) }, got);

		UnityEngine.Object.Destroy(observer.gameObject);
		Driver.Frame();
		Assert.Null(NotificationObserver.mInstance);
		NotificationCenter.GetInstance().PostNotification("Respawn");
		Assert.Equal(2, got.Count); // both handlers went with the observer
		Assert.Throws<KeyNotFoundException>(() => NotificationCenter.GetInstance().PostNotification("NoSuchEvent"));
	}
}
