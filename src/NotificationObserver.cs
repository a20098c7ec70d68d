/*
 * Component that subscribes handlers on the shared notification hub and records them by name, so
 * that OnDestroy can unsubscribe every one.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class NotificationObserver : MonoBehaviour {
	public static NotificationObserver mInstance;

	// 获取通知的中心对象.
	INotificationCenter center;
    
	// 将每一个通知的EventHandler保存起来.
	Dictionary<string, EventHandler> handlers;

	void Awake() {
		if(mInstance == null) {
			mInstance = this;
		}
		this.handlers = new Dictionary<string, EventHandler>();
		this.center = NotificationCenter.GetInstance();
	}

	// 移除监听的通知.
	void OnDestroy() {
		foreach(var pair in this.handlers) {
			// Each recorded delegate is split into its single handlers, and each is removed from
			// the hub in turn, including a handler that was added twice.
			foreach(EventHandler handler in pair.Value.GetInvocationList()) {
				this.center.RemoveEventHandler(pair.Key, handler);
			}
		}
		if(mInstance == this) {
			mInstance = null;
		}
	}

	// 添加监听的事件处理器.
	public void AddEventHandler(string name, EventHandler handler) {
        center.AddEventHandler(name, handler);
		// Every handler per name is remembered, so OnDestroy removes each of them.
		if(!this.handlers.ContainsKey(name)) {
			this.handlers.Add(name, handler);
		}
		else {
			this.handlers[name] += handler;
		}
	}
}
