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
        public int MessageId
        {
            // Each read returns the current id and then increments it, so reading MessageId
            // changes state.
            get { return _messageId++; }
        }

        public void Initialize()
        {
            RGPushNotification.onPushNotificationRegistration += OnRegistration;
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
            // Only this call takes a new id; the next two reuse _messageId, which is now one
            // higher, so the URL notification gets a different id from the image and message
            // notifications.
            RGPushNotification.ScheduleLocalNoti_URL(message, url, dataUrl, MessageId, timeMessage);
            RGPushNotification.ScheduleLocalNoti_Image(message, img, dataImg, _messageId, timeMessage);
            RGPushNotification.ScheduleLocalNoti_Message(message, dataMessage, _messageId, timeMessage);
            
            // CancelNotification with no argument cancels this id, which covers the image and
            // message notifications but not the URL one.
            _lastId = _messageId;
            RGPushNotification.GetPendingPushData();
        }
        
        public void CancelNotification(int id = -1)
        {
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
