// Stand-in for the IGAWorks analytics plugin (IgaworksUnityAOS): each call is logged; nothing is sent.
using UnityEngine;

namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		/// <summary>Logs a call, e.g. "Adbrix.buy bf_pm_3000".</summary>
		static void Record(string call) { Debug.Log("Igaworks: " + call); }

		public static void InitPlugin() { Record("InitPlugin"); }

		public static class Common
		{
			public static void startApplication() { Record("Common.startApplication"); }
			public static void startSession() { Record("Common.startSession"); }
			public static void endSession() { Record("Common.endSession"); }
			public static void setUserId(string userId) { Record("Common.setUserId " + userId); }
		}

		public static class LiveOps
		{
			public static void initialize() { Record("LiveOps.initialize"); }
			public static void resume() { Record("LiveOps.resume"); }
		}

		public static class Adbrix
		{
			public static void buy(string name) { Record("Adbrix.buy " + name); }
			public static void buy(string name, string param) { Record("Adbrix.buy " + name + " " + param); }
			public static void retention(string name) { Record("Adbrix.retention " + name); }
			public static void retention(string name, string param) { Record("Adbrix.retention " + name + " " + param); }
		}
	}
}
