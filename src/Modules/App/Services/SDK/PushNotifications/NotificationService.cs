/*
 * Schedules and cancels local push notifications through RGPushNotification and keeps the latest
 * developer payload from each kind of opened notification. Initialize subscribes the handlers and
 * registers with the plugin when the plugin is already initialized, and Release unsubscribes the
 * open handlers. Each SendNotification call draws one id from MessageId and remembers it, so
 * CancelNotification can cancel it by default.
 */
using RGPlugins;
using RGPlugins.PushNotification;

namespace Modules.App.Services.SDK.PushNotifications
{
    public class NotificationService
    {
        public NotificationService()
        {

        }
        #region cache 
        private int _messageId; 
        private int _lastId;
        private string _remoteData = string.Empty;
        private string _localData = string.Empty;
        private string _rewardData = string.Empty;
        #endregion
        private const string ImgName = "app_icon.png";
        /// <summary>
        /// Each read returns the current value and then increments it, so the first id is 0 and
        /// every read uses up an id.
        /// </summary>
        public int MessageId
        {
            get { return _messageId++; }
        }

        public void Initialize()
        {
            RGPushNotification.onPushNotificationRegistration += OnRegistration;
            // When the plugin is not initialized yet, registration is skipped here and only the
            // event subscriptions are made.
            if (PluginsManager.hasInitilized)
            {
                PluginsManager.RegisterRGPushNotification();
            }
            
            InitEventListeners();
        }
        
        public void Release()
        {
            RemoveListeners();
        }

        private void InitEventListeners()
        {
            RGPushNotification.onLocalNotificationOpened += OnPushDataReceived_Local;
            RGPushNotification.onRemoteNotificationOpened += OnPushDataReceived_Remote;
            RGPushNotification.onRewardNotificationOpened += OnPushDataReceived_Reward;
        }

        private void RemoveListeners()
        {
            RGPushNotification.onLocalNotificationOpened -= OnPushDataReceived_Local;
            RGPushNotification.onRemoteNotificationOpened -= OnPushDataReceived_Remote;
            RGPushNotification.onRewardNotificationOpened -= OnPushDataReceived_Reward;
        }
        
        /// <summary>
        /// Each handler keeps only the newest payload of its kind and overwrites the previous one.
        /// </summary>
        private void OnPushDataReceived_Reward(PushNotificationData data)
        {
            _rewardData = data.DataForDeveloper;
        }

        private void OnPushDataReceived_Remote(PushNotificationData data)
        {
            _remoteData = data.DataForDeveloper;
        }

        private void OnPushDataReceived_Local(PushNotificationData data)
        {
            _localData = data.DataForDeveloper;
        }

        public void SendNotification(string message, long timeMessage, string url = "", string img = ImgName, string dataImg = "", string dataUrl = "", string dataMessage = "")
        {
            // One new id for this call: the URL, image and message notifications share it, and
            // the next call takes the one after it.
            int id = MessageId;
            RGPushNotification.ScheduleLocalNoti_URL(message, url, dataUrl, id, timeMessage);
            RGPushNotification.ScheduleLocalNoti_Image(message, img, dataImg, id, timeMessage);
            RGPushNotification.ScheduleLocalNoti_Message(message, dataMessage, id, timeMessage);
            
            // CancelNotification with no argument cancels this id, which covers all three.
            _lastId = id;
            RGPushNotification.GetPendingPushData();
        }
        
        public void CancelNotification(int id = -1)
        {
            // -1 stands for the id of the latest SendNotification call; before any call, that id
            // is 0.
            if (id == -1)
            {
                id = _lastId;
            }
            
            RGPushNotification.CancelLocalNotification(id);
        }

        private void OnRegistration(string regId)
        {
            SDKLog.logToFile("push register id: " + regId);
        }
    }
}
