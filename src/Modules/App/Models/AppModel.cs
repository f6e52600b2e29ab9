using Modules.App.Preloader;

namespace Modules.App.Models
{
    /// <summary>
    /// Holds the settings the preloader passed to the app, such as whether cheats are on.
    /// </summary>
    public class AppModel
    {
        private AppSettings _appSettings;

        public AppModel()
        {
        }

        public AppSettings AppSettings
        {
            get { return _appSettings; }
        }

        public bool IsCheatsEnabled
        {
            get { return _appSettings != null && _appSettings.IsCheatsEnabled; }
        }

        public void Initialize(AppSettings appSettings)
        {
            _appSettings = appSettings;
        }

        public void Release()
        {
            _appSettings = null;
        }
    }
}
