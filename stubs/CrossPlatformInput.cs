// Stand-in for the on-screen stick's virtual axes (CrossPlatformInputManager): an axis gives the
// value that the example last set for it, 0 until then.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput {

	public static class CrossPlatformInputManager {

		public static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static float GetAxis (string name) {
			return axes.TryGetValue(name, out float value) ? value : 0;
		}
	}
}
