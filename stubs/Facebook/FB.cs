// Stand-in for the Facebook SDK's entry point (Facebook.Unity.FB): a local user, friends from the backend stand-in, dialogs recorded in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Backend;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Login gives the local user, whose id and name come from the settings GAME_FB_USER_ID and
    /// GAME_FB_USER_NAME (defaults below). The users registered on the backend stand-in are the local
    /// user's friends: those with a game account there are friends in the game, the others can be
    /// invited. Requests, invites and shared links are kept in the lists below for tests to read.
    /// </summary>
    public static class FB
    {
        public const string UserIdSetting = "GAME_FB_USER_ID";
        public const string UserNameSetting = "GAME_FB_USER_NAME";

        public class SentRequest
        {
            public string RequestID;
            public string Message;
            public string Title;
            public List<string> To;
        }

        public static readonly List<SentRequest> SentRequests = new List<SentRequest>();
        public static readonly List<Uri> SentInvites = new List<Uri>();
        public static readonly List<Uri> SharedLinks = new List<Uri>();

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }

        private static string UserId => Environment.GetEnvironmentVariable(UserIdSetting) ?? "100000000000001";
        private static string UserName => Environment.GetEnvironmentVariable(UserNameSetting) ?? "Local Player";

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        /// <summary>
        /// Permissions are ignored and no dialog is shown; the SDK asks the user and can give a
        /// cancelled result.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(callback);
        }

        public static void LogOut()
        {
            IsLoggedIn = false;
        }

        /// <summary>
        /// The method and formData are ignored, and the query is answered here instead of by the
        /// Graph API.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            callback?.Invoke(Graph(query));
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
            int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            if (!IsLoggedIn)
            {
                callback?.Invoke(new Result(new Dictionary<string, object>(), "not logged in"));
                return;
            }
            var request = new SentRequest { RequestID = (SentRequests.Count + 1).ToString(), Message = message, Title = title, To = to == null ? new List<string>() : to.ToList() };
            SentRequests.Add(request);
            Debug.Log("Facebook request " + request.RequestID + " to " + string.Join(",", request.To) + ": " + message);
            callback?.Invoke(new Result(new Dictionary<string, object> { { "request", request.RequestID }, { "to", request.To } }) { RequestID = request.RequestID, To = request.To });
        }

        /// <summary>
        /// Only the URL is kept; the title, description and photo are ignored and no share dialog
        /// is shown.
        /// </summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            SharedLinks.Add(contentURL);
            callback?.Invoke(new Result(new Dictionary<string, object>()));
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                SentInvites.Add(appLinkUrl);
                callback?.Invoke(new Result(new Dictionary<string, object>()));
            }
        }

        private static void LogIn(FacebookDelegate<ILoginResult> callback)
        {
            if (!IsInitialized)
            {
                callback?.Invoke(new Result(new Dictionary<string, object>(), "FB.Init has not been called"));
                return;
            }
            IsLoggedIn = true;
            callback?.Invoke(new Result(new Dictionary<string, object> { { "user_id", UserId } }));
        }

        /// <summary>Answers the graph paths the game asks: me (with fields), me/invitable_friends and {id}/picture.</summary>
        private static Result Graph(string query)
        {
            if (!IsLoggedIn)
            {
                return new Result(new Dictionary<string, object>(), "not logged in");
            }
            string[] parts = query.TrimStart('/').Split(new[] { '?' }, 2);
            string path = parts[0];
            var users = BackendServer.FacebookUsers.Where(u => u.Id != UserId).ToList();
            if (path == "me")
            {
                var fields = parts.Length > 1 && parts[1].StartsWith("fields=") ? TopLevelFields(parts[1].Substring(7)) : new List<string> { "id", "name" };
                var profile = Profile(UserId, UserName);
                profile["friends"] = new Dictionary<string, object> { { "data", users.Where(u => BackendServer.FindPlayer(u.Id) != null).Select(u => (object)Profile(u.Id, u.Name)).ToList() } };
                return new Result(profile.Where(p => fields.Contains(p.Key)).ToDictionary(p => p.Key, p => p.Value));
            }
            if (path == "me/invitable_friends")
            {
                return new Result(new Dictionary<string, object> { { "data", users.Where(u => BackendServer.FindPlayer(u.Id) == null).Select(u => (object)Profile(u.Id, u.Name)).ToList() } });
            }
            if (path.EndsWith("/picture"))
            {
                string id = path.Substring(0, path.Length - "/picture".Length);
                if (id == "me" || id == UserId || users.Any(u => u.Id == id))
                {
                    // A blank 50 by 50 texture, not the downloaded picture the SDK gives.
                    return new Result(new Dictionary<string, object>()) { Texture = new Texture2D(50, 50) };
                }
            }
            return new Result(new Dictionary<string, object>(), "unknown graph path: " + query);
        }

        private static Dictionary<string, object> Profile(string id, string name)
        {
            int space = name.IndexOf(' ');
            return new Dictionary<string, object>
            {
                { "id", id },
                { "name", name },
                { "first_name", space < 0 ? name : name.Substring(0, space) },
                { "last_name", space < 0 ? string.Empty : name.Substring(space + 1) },
                { "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "is_silhouette", true }, { "url", string.Empty } } } } }
            };
        }

        /// <summary>"id,first_name,friends.limit(100).fields(a,b)" gives id, first_name, friends.</summary>
        private static List<string> TopLevelFields(string fields)
        {
            var result = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i <= fields.Length; i++)
            {
                if (i == fields.Length || (fields[i] == ',' && depth == 0))
                {
                    string field = fields.Substring(start, i - start);
                    int end = field.IndexOfAny(new[] { '.', '(' });
                    result.Add(end < 0 ? field : field.Substring(0, end));
                    start = i + 1;
                }
                else if (fields[i] == '(')
                {
                    depth++;
                }
                else if (fields[i] == ')')
                {
                    depth--;
                }
            }
            return result;
        }
    }
}
