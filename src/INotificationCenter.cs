/*
 * Base notification hub mapping each name to a combined EventHandler; adding and removing rebuild
 * the stored delegate, and posting invokes it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;


public abstract class INotificationCenter {
	protected Dictionary<string, EventHandler> eventTable;

	protected INotificationCenter() {
		this.eventTable = new Dictionary<string, EventHandler>();
	}

	// Post一个通知(没有sender和e) .
	public void PostNotification(string name) {
		this.PostNotification(name, null, EventArgs.Empty);
	}

	// Post一个带有sender的通知.
	public void PostNotification(string name, object sender) {
		this.PostNotification(name, sender, EventArgs.Empty);
	}

	// Post一个带有sender和EventArgs e的通知.
	public void PostNotification(string name, 
			object sender, EventArgs e) {
		// Name must already be a key, or the indexer throws KeyNotFoundException; the entry is
		// null while no handler is attached or after the last one is removed.
		if (this.eventTable[name] != null) {
			this.eventTable[name].Invoke(sender, e);
		}
	}

	// 添加事件处理程序.
	public void AddEventHandler(string name, EventHandler handler) {
		this.eventTable[name] = (EventHandler)Delegate.
			Combine(this.eventTable[name], handler);
	}

	// 移除事件.
	public void RemoveEventHandler(string name, EventHandler handler) {
		this.eventTable[name] = (EventHandler)Delegate.
			Remove(this.eventTable[name], handler);
	}

}
