/*
 * Groups class-name string constants in a nested static class.
 */
using UnityEngine;

public class IUpArpuUitl{

	public static class Const
	{
		public const string NativeAdListenerClassName = "";
		/// <summary>
		/// Written as a fully qualified Java class name.
		/// </summary>
		public const string BridgeClassName = "com.uparpu.unitybridge.UnityAndroidBridge";
	}
}
