/*
 * Lazily created singleton hub whose table accepts six preset notification names.
 */
using UnityEngine;

public class NotificationCenter : INotificationCenter {
	// 单例.

	private static INotificationCenter singleton;
	/// <summary>
	/// Each event field is still null here, so every key starts with a null handler; this makes the
	/// names usable for posting and subscribing, and later event subscriptions never reach the
	/// table.
	/// </summary>
	private NotificationCenter() {
		this.eventTable["AttackStartEvent"] = AttackStartEvent;
		this.eventTable["BeDamaged"] = BeDamaged;
		this.eventTable["Respawn"] = Respawn;
		this.eventTable["AllocatePlayerRole"] = AllocatePlayerRole;
		this.eventTable["BroadcastTask"] = BroadcastTask;
		this.eventTable["BossBeDamaged"] = BossBeDamaged;
	}

	// 定义各种事件.
	public event System.EventHandler AttackStartEvent;
	public event System.EventHandler BeDamaged;
	public event System.EventHandler Respawn;
	public event System.EventHandler AllocatePlayerRole;
	public event System.EventHandler BroadcastTask;
	public event System.EventHandler BossBeDamaged;
    
	// 获取单例.
	public static INotificationCenter GetInstance() {
		if(singleton == null) {
			singleton = new NotificationCenter();
		}
		return singleton;
	}
}
