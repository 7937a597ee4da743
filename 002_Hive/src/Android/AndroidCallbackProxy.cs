/*
 * Relays an onComplete call arriving through the named Java interface to the base class Invoke.
 */
using UnityEngine;
namespace Hive.Android {
	public class AndroidCallbackProxy : AndroidCallbackProxyBase {
		public AndroidCallbackProxy(string javaInterface, AndroidCallbackDelegate callback) : base(javaInterface, callback) {
		}
		/// <summary>
		/// Uses a fixed default interface name.
		/// </summary>
		public AndroidCallbackProxy(AndroidCallbackDelegate callback) : this("org.hive.foundation.callbacks.AndroidCallbackProxy0", callback) {
		}
		void onComplete() {
			Invoke();
		}
	}
}
