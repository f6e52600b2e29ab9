using System.Collections;
using Modules.App.Context;
using Modules.App.Models.Types.Const;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Modules.App.Preloader
{
	/// <summary>
	/// The Preloader scene's start: loads the App scene beside it and, once AppRoot.Start has
	/// run, hands the app settings to AppRoot.InitializeContext. From there the app goes on by
	/// itself (scopes, the UI scene, the menu).
	/// </summary>
	public class AppPreloader : MonoBehaviour
	{
		[SerializeField]
		private AppSettings _appSettings = new AppSettings();

		private IEnumerator Start()
		{
			AsyncOperation async = SceneManager.LoadSceneAsync(AppScenes.App, LoadSceneMode.Additive);
			while (!async.isDone)
			{
				yield return null;
			}

			// AppRoot ignores InitializeContext until its Start has run, which happens before the
			// first frame of the loaded scene is over.
			yield return null;

			AppRoot appRoot = FindObjectOfType<AppRoot>();
			appRoot.InitializeContext(_appSettings);
		}
	}
}
