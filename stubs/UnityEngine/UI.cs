// Stand-in for the Unity engine's UI and scene manager: what a renderer would show is only recorded.
namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour {
		public float alpha = 1;

		public void CrossFadeAlpha (float alpha, float duration, bool ignoreTimeScale) => this.alpha = alpha;
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
		public bool isLoaded;
	}

	public static class SceneManager {
		public static void LoadScene (string sceneName) => Host.loading = sceneName;
		public static Scene GetActiveScene () => Host.active;
	}
}
