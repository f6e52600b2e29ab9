/*
 * Wraps the game backend's REST API for a Unity scene. A login exchanges the device identifier for
 * an access token, which later requests copy into their access-token header. Most public methods
 * build an HTTP.Request, often with a JSON body from an anonymous object, and hand it to the
 * SendRequest coroutine. SendRequest checks reachability, sends, and passes either the response to
 * a parsing lambda or an int status to onFail. A polling coroutine keeps the static _isConnection
 * flag current, raises the static connection events and logs in again after a reconnect when no
 * login has succeeded yet. DownloadGameComplexity chains three fetches and saves each result to
 * the SQL game service through AppContext.
 */
using HTTP;
using Modules.App.Services.Network.Request;
using Modules.App.Services.Network.Response;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common.Tools.Singleton;
using m3core.v3.impl;
using Newtonsoft.Json;
using UnityEngine.SocialPlatforms;
using Modules.App.Context;
using RGPlugins.Utilities;

namespace Modules.App.Services.Network
{
    /// <summary>
    /// Must sit on an active GameObject, because every request and the connection poll run through
    /// StartCoroutine; deactivating that GameObject or destroying this component stops pending
    /// requests without calling any callback.
    /// </summary>
    public class NetworkService : MonoBehaviour
    {
        private const string BaseServerURL = "https://api.game-backend.example";

        /// <summary>
        /// Only OnLoginSucess writes this, and it stays null until then. Each authenticated method
        /// reads it when it builds its request, so a request built before login finishes carries
        /// the old value.
        /// </summary>
        private string _accessToken;
        /// <summary>
        /// Set to true by the first successful login and never cleared here. SetFacebookID and the
        /// reconnect branch of CheckConnectionRequest read it to decide whether a login is needed
        /// first.
        /// </summary>
        private bool _isLogged;
        /// <summary>
        /// The last reachability seen by the polling loop. It starts false, so the first reachable
        /// poll counts as a reconnect and raises OnConnectionSucess. Because it is static, all
        /// instances share it.
        /// </summary>
        private static bool _isConnection = false;

        public static bool isSyncComplete = false;

        /// <summary>
        /// OnConnectionLost, OnSyncSucess and OnSyncFail start as empty delegates, so they can be
        /// invoked without a null check, as the login failure handlers and the polling loop do.
        /// OnConnectionSucess has no default and is null-checked before it is invoked.
        /// </summary>
        public static System.Action OnConnectionLost = () => { };
        public static System.Action OnConnectionSucess;
        public static System.Action OnSyncSucess = () => { };
        public static System.Action OnSyncFail = () => { };

        public bool IsLogged
        {
            get { return _isLogged; }
        }

        /// <summary>
        /// Runs inside the login success lambda before CheckConnection and the caller's onSuccess,
        /// so any authenticated call made from onSuccess already uses the new token.
        /// </summary>
        private void OnLoginSucess(ResponseLogin resp)
        {
            _accessToken = resp.access_token;
            _isLogged = true;
        }

        /// <summary>
        /// Works like the other Login overload but takes the device id as an argument. Any failure
        /// status from SendRequest goes to the static OnConnectionLost event, not to onFail.
        /// </summary>
        [System.Obsolete("Debug Method")]
        public void Login(string deviceID, System.Action onSuccess, System.Action<int> onFail = null)
        {
            var url = string.Format("{0}/auth/login", BaseServerURL);
            var request = new HTTP.Request("POST", url);
            var body = new
            {
                deviceID = deviceID
            };
            request.Text = JsonConvert.SerializeObject(body);
            StartCoroutine(SendRequest(request, response =>
            {
                // Turns each literal null in the response text into 0 before deserializing, so a
                // body like {"a":null} is parsed as {"a":0}.
                var correctText = response.Text.Replace("null", "0");
                var resp = JsonConvert.DeserializeObject<ResponseLogin>(correctText);
                OnLoginSucess(resp);
                // Starts the reachability polling loop once a token has been stored.
                CheckConnection();
                if (onSuccess != null) onSuccess();
            }, status =>
            {
                OnConnectionLost();
            }));
        }

        /// <summary>
        /// Logs in with the identifier from DeviceInfoManager. On success it stores the token,
        /// starts the polling loop and then calls onSuccess, in that order. On failure it raises
        /// OnConnectionLost and does not call onFail.
        /// </summary>
        public void Login(System.Action onSuccess, System.Action<int> onFail = null)
        {
            var url = string.Format("{0}/auth/login", BaseServerURL);
            var request = new HTTP.Request("POST", url);

            string id = DeviceInfoManager.GetDeviceUniqueIdentifier();

            var body = new
            {
                deviceID = id
            };

            SDKLog.logToFile("unique id = " + id);

            request.Text = JsonConvert.SerializeObject(body);

            StartCoroutine(SendRequest(request, response =>
            {
                var resp = JsonConvert.DeserializeObject<ResponseLogin>(response.Text);
                OnLoginSucess(resp);
                CheckConnection();
                if (onSuccess != null) onSuccess();
            }, status =>
            {
                OnConnectionLost();
            }));
        }

        /// <summary>
        /// Starts the CheckConnectionRequest loop; its results come out only through _isConnection
        /// and the static connection events.
        /// </summary>
        public void CheckConnection(System.Action onSuccess = null, System.Action onFail = null)
        {
            StartCoroutine(CheckConnectionRequest());
        }

        public void SetFacebookID(string id, System.Action<ResponseSetFB> onSuccess, System.Action<int> onFail = null)
        {
            // onFail(0) is raised when offline, and nothing further is attempted.
            if (!IsConnect())
            {
                if (onFail != null) onFail(ResponseStatus.NOT_CONNECTION);
                return;
            }
            // Without a token, the Facebook id request waits until the login succeeds, so it is
            // sent with the new token. If that login fails, OnConnectionLost fires and the request
            // is never sent.
            if (!IsLogged) Login(() => { SetFacebookIDRequest(id, onSuccess, onFail); }, onFail);
            else
                SetFacebookIDRequest(id, onSuccess, onFail);
        }

        public void GetFriendsLastUnlockedLevels(string[] fbIDs, System.Action<List<ResponseGetFriendLastUnlockedLevel>> onSuccess, System.Action<int> onFail = null)
        {
            // An empty id array returns at once, and neither callback is called.
            if (fbIDs.Length == 0)
            {
                return;
            }

            var url = string.Format("{0}/player/get-last-level-by-fb-ids", BaseServerURL);
            var request = new HTTP.Request("POST", url);
            request.headers.Set("access-token", _accessToken);

            var body = new
            {
                ids = fbIDs
            };

            request.Text = JsonConvert.SerializeObject(body);
            StartCoroutine(SendRequest(request, response =>
            {
                if (onSuccess != null)
                {
                    // A body of exactly [[]] (one empty object inside a list) gives
                    // onSuccess(null) rather than an empty list.
                    if (response.Text == "[[]]")
                    {
                        if (onSuccess != null) onSuccess(null);
                        return;
                    }
                    var resultList = new List<ResponseGetFriendLastUnlockedLevel>();
                    // The body is read as a list of string-to-string maps and only the first map
                    // is used. Each entry with a non-empty value becomes one result, so
                    // [{"11":"45","12":""}] yields a single entry built from "11" and 45.
                    var result = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(response.Text)[0];
                    foreach (KeyValuePair<string, string> subItem in result)
                    {
                        if (!string.IsNullOrEmpty(subItem.Value))
                        {
                            // A value that is not an integer makes int.Parse throw here, which
                            // ends the coroutine before onSuccess or onFail runs.
                            resultList.Add(new ResponseGetFriendLastUnlockedLevel(subItem.Key, int.Parse(subItem.Value)));
                        }
                    }
                    onSuccess(resultList);
                }
            }, onFail));
        }

        /// <summary>
        /// Posts {"id": levelID} and ignores the response body; onSuccess takes no data.
        /// </summary>
        public void SetLevel(int levelID, System.Action onSuccess = null, System.Action<int> onFail = null)
        {
            var url = string.Format("{0}/player/set-level", BaseServerURL);
            var request = new HTTP.Request("POST", url);
            request.headers.Set("access-token", _accessToken);
            var body = new
            {
                id = levelID
            };
            request.Text = JsonConvert.SerializeObject(body);
            StartCoroutine(SendRequest(request, response =>
            {
                if (onSuccess != null) onSuccess();
            }, onFail));
        }

        /// <summary>
        /// Sends three requests one after another: level configs, then seeds, then complexity. Each
        /// result is saved before the next request starts. The first failure goes to onFail and
        /// stops the chain, and data already saved by earlier steps stays in the database.
        /// </summary>
        public void DownloadGameComplexity(int fromLevel, int toLevel, System.Action onSuccess, System.Action<int> onFail = null)
        {
            GetLevelsConfig(fromLevel, toLevel,
                resultLevels =>
                {
                    SaveLevelsToDataBase(resultLevels);
                    GetSeedByLevels(fromLevel, toLevel,
                        resultSeeds =>
                        {
                            SaveSeedsToDataBase(resultSeeds);
                            GetComplexityForLevels(fromLevel, toLevel,
                                resultComplexity =>
                                {
                                    SaveComplexityToDataBase(resultComplexity);
                                    if (onSuccess != null) onSuccess();
                                }, onFail);
                        }, onFail);
                }, onFail);
        }

        /// <summary>
        /// The range goes into the path, so fromLevel 1 and toLevel 20 request /seed/1/20. The
        /// reply is an int-keyed outer map whose values map an int to seed arrays, the shape
        /// SaveSeedsToDataBase walks.
        /// </summary>
        public void GetSeedByLevels(int fromLevel, int toLevel, System.Action<Dictionary<int, Dictionary<int, ResponseSeed[]>>> onSuccess, System.Action<int> onFail = null)
        {
            var url = string.Format("{0}/seed/{1}/{2}", BaseServerURL, fromLevel, toLevel);
            var request = new HTTP.Request("GET", url);
            request.headers.Set("access-token", _accessToken);
            StartCoroutine(SendRequest(request, response =>
            {
                var result = JsonConvert.DeserializeObject<Dictionary<int, Dictionary<int, ResponseSeed[]>>>(response.Text);
                if (onSuccess != null) onSuccess(result);
            }, onFail));
        }

        /// <summary>
        /// Same path scheme as GetSeedByLevels under /complexity. The reply maps an int key to an
        /// array of complexity entries, which SaveComplexityToDataBase stores key by key.
        /// </summary>
        public void GetComplexityForLevels(int fromLevel, int toLevel, System.Action<Dictionary<int, ResponseLevelComplexity[]>> onSuccess, System.Action<int> onFail = null)
        {
            var url = string.Format("{0}/complexity/{1}/{2}", BaseServerURL, fromLevel, toLevel);
            var request = new HTTP.Request("GET", url);
            request.headers.Set("access-token", _accessToken);
            StartCoroutine(SendRequest(request, response =>
            {
                var result = JsonConvert.DeserializeObject<Dictionary<int, ResponseLevelComplexity[]>>(response.Text);
                if (onSuccess != null) onSuccess(result);
            }, onFail));
        }

        /// <summary>
        /// Unlike the sibling fetches, onFail has no default here. A body of JSON null deserializes
        /// to a null array, and SaveLevelsToDataBase skips that case.
        /// </summary>
        public void GetLevelsConfig(int fromLevel, int toLevel, System.Action<ResponseLevel[]> onSuccess, System.Action<int> onFail)
        {
            var url = string.Format("{0}/level-config/{1}/{2}", BaseServerURL, fromLevel, toLevel);
            var request = new HTTP.Request("GET", url);
            request.headers.Set("access-token", _accessToken);
            StartCoroutine(SendRequest(request, response =>
            {
                if (onSuccess != null) onSuccess(JsonConvert.DeserializeObject<ResponseLevel[]>(response.Text));
            }, onFail));
        }

        /// <summary>
        /// Sends the enum's integer value as carmaDifference in a PUT to the seed's path, so the
        /// numeric values of CarmaTypeChange are part of the request format.
        /// </summary>
        public void ChangeCarmaForSeed(int seedID, CarmaTypeChange carmaType, System.Action onSuccess, System.Action<int> onFail = null)
        {
            var url = string.Format("{0}/carma/{1}", BaseServerURL, seedID);
            var request = new HTTP.Request("PUT", url);
            request.headers.Set("access-token", _accessToken);
            var body = new
            {
                carmaDifference = (int)carmaType
            };
            request.Text = JsonConvert.SerializeObject(body);
            StartCoroutine(SendRequest(request, response =>
            {
                if (onSuccess != null) onSuccess();
            }, onFail));
        }

        /// <summary>
        /// The body keys are levelid and score; the response body is not read.
        /// </summary>
        public void SetLevelScore(int levelID, int score, System.Action onSuccess = null, System.Action<int> onFail = null)
        {
            var url = string.Format("{0}/player/set-score", BaseServerURL);
            var request = new HTTP.Request("POST", url);
            request.headers.Set("access-token", _accessToken);
            var body = new
            {
                levelid = levelID,
                score = score
            };
            request.Text = JsonConvert.SerializeObject(body);
            StartCoroutine(SendRequest(request, response =>
            {
                if (onSuccess != null) onSuccess();
            }, onFail));
        }

        public void GetFriendsScoreAtLevel(string[] fbIDs, int level, System.Action<List<ResponseGetFriendsScoreAtLevel>> onSuccess = null, System.Action<int> onFail = null)
        {
            // An empty id array returns without sending anything or calling either callback.
            if (fbIDs.Length == 0)
            {
                return;
            }

            var url = string.Format("{0}/player/get-score-by-lvl-id-and-fb-id", BaseServerURL);
            var request = new HTTP.Request("POST", url);
            request.headers.Set("access-token", _accessToken);
            var body = new
            {
                ids = fbIDs,
                levelid = level
            };
            request.Text = JsonConvert.SerializeObject(body);
            StartCoroutine(SendRequest(request, response =>
            {
                // Only a body of exactly [] gives onSuccess(null); any other empty form is parsed
                // below.
                if (response.Text == "[]")
                {
                    if (onSuccess != null) onSuccess(null);
                    return;
                }
                var result = JsonConvert.DeserializeObject<List<ResponseGetFriendsScoreAtLevel>>(response.Text);
                // If exactly one id was asked about and the parsed list is empty (for example a
                // body of "[ ]" with a space), a row with score 0 for that id and level is added,
                // so the caller still gets one entry.
                if (result.Count == 0 && fbIDs.Length == 1)
                {
                    result.Add(new ResponseGetFriendsScoreAtLevel()
                    {
                        level_id = level,
                        score = 0,
                        fb_id = fbIDs[0]
                    });
                }
                if (onSuccess != null) onSuccess(result);
            }, onFail));
        }

        public void GetPlayerScores(string id, int levelStart, int levelEnd, System.Action<List<ResponseGetFriendsScoreAtLevel>> onSuccess, System.Action<int> onFail = null)
        {
            var url = string.Format("{0}/player/get-score-by-level", BaseServerURL);
            var request = new HTTP.Request("POST", url);
            request.headers.Set("access-token", _accessToken);

            // long.Parse runs while the body is built, before any coroutine starts, so an id that
            // is not numeric throws straight to the caller.
            var body = new
            {
                player_id = long.Parse(id),
                level_start = levelStart,
                level_end = levelEnd
            };
            request.Text = JsonConvert.SerializeObject(body);
            StartCoroutine(SendRequest(request, response =>
            {
                if (response.Text == "[]")
                {
                    if (onSuccess != null) onSuccess(null);
                    return;
                }

                var result = JsonConvert.DeserializeObject<List<ResponseGetFriendsScoreAtLevel>>(response.Text);
                if (onSuccess != null) onSuccess(result);
            }, onFail));
        }

        /// <summary>
        /// GETs /life-gift-response. A body of exactly [] gives onSuccess(null), so callers treat
        /// null as an empty inbox.
        /// </summary>
        public void GetInboxLives(System.Action<ResponceMessage[]> onSuccess, System.Action<int> onFail)
        {
            var url = string.Format("{0}/life-gift-response", BaseServerURL);
            var request = new HTTP.Request("GET", url);
            request.headers.Set("access-token", _accessToken);
            StartCoroutine(SendRequest(request,
                    response =>
                    {
                        if (response.Text == "[]")
                        {
                            if (onSuccess != null) onSuccess(null);
                            return;
                        }
                        if (onSuccess != null) onSuccess(JsonConvert.DeserializeObject<ResponceMessage[]>(response.Text));
                    },
                    onFail));
        }

        /// <summary>
        /// Same handling as GetInboxLives but reads /life-gift, the endpoint that SendInboxLives
        /// posts to.
        /// </summary>
        public void GetInboxLivesAsk(System.Action<ResponceMessage[]> onSuccess, System.Action<int> onFail = null)
        {
            var url = string.Format("{0}/life-gift", BaseServerURL);
            var request = new HTTP.Request("GET", url);
            request.headers.Set("access-token", _accessToken);
            StartCoroutine(SendRequest(request,
                    response =>
                    {
                        if (response.Text == "[]")
                        {
                            if (onSuccess != null) onSuccess(null);
                            return;
                        }
                        if (onSuccess != null) onSuccess(JsonConvert.DeserializeObject<ResponceMessage[]>(response.Text));
                    },
                    onFail));
        }

        public void SendInboxLives(List<string> toPlayerIDs, System.Action onSuccess, System.Action<int> onFail)
        {
            var url = string.Format("{0}/life-gift", BaseServerURL);
            var request = new HTTP.Request("POST", url);
            request.headers.Set("access-token", _accessToken);
            // An empty recipient list returns here, after the request object has been built;
            // nothing is sent and neither callback is called.
            if (toPlayerIDs.Count == 0)
            {
                return;
            }
            var body = new
            {
                players_ids = toPlayerIDs
            };
            request.Text = JsonConvert.SerializeObject(body);
            StartCoroutine(SendRequest(request, response =>
            {
                if (onSuccess != null) onSuccess();
            }, onFail));
        }

        /// <summary>
        /// PUTs to the message's own path and also sends the message id as the status field of the
        /// body.
        /// </summary>
        public void PutInboxLives(string messageId, System.Action onSuccess, System.Action<int> onFail)
        {
            var url = string.Format("{0}/life-gift/{1}", BaseServerURL, messageId);
            var request = new HTTP.Request("PUT", url);
            request.headers.Set("access-token", _accessToken);
            var body = new
            {
                status = messageId
            };
            request.Text = JsonConvert.SerializeObject(body);
            StartCoroutine(SendRequest(request, response =>
            {
                if (onSuccess != null) onSuccess();
            }, onFail));
        }

        /// <summary>
        /// DELETE on the message path; no body is sent and the reply is not read.
        /// </summary>
        public void DeleteInboxLives(string messageId, System.Action onSuccess = null, System.Action<int> onFail = null)
        {
            var url = string.Format("{0}/life-gift/{1}", BaseServerURL, messageId);
            var request = new HTTP.Request("DELETE", url);
            request.headers.Set("access-token", _accessToken);
            StartCoroutine(SendRequest(request, response =>
            {
                if (onSuccess != null) onSuccess();
            }, onFail));
        }

        /// <summary>
        /// Sends an OPTIONS request to /life-gift and parses the reply as a ResponceMessageLock.
        /// </summary>
        public void OptionsInboxLives(System.Action<ResponceMessageLock> onSuccess = null, System.Action<int> onFail = null)
        {
            var url = string.Format("{0}/life-gift", BaseServerURL);
            var request = new HTTP.Request("OPTIONS", url);
            request.headers.Set("access-token", _accessToken);
            StartCoroutine(SendRequest(request, response =>
            {
                if (onSuccess != null) onSuccess(JsonConvert.DeserializeObject<ResponceMessageLock>(response.Text));
            }, onFail));
        }

        /// <summary>
        /// The key-gift methods follow the life-gift ones endpoint for endpoint, with key-gift in
        /// place of life-gift and the same rule that a body of [] gives null.
        /// </summary>
        public void GetInboxKeys(System.Action<ResponceMessage[]> onSuccess, System.Action<int> onFail = null)
        {
            var url = string.Format("{0}/key-gift-response", BaseServerURL);
            var request = new HTTP.Request("GET", url);
            request.headers.Set("access-token", _accessToken);
            StartCoroutine(SendRequest(request,
                    response =>
                    {
                        if (response.Text == "[]")
                        {
                            if (onSuccess != null) onSuccess(null);
                            return;
                        }
                        if (onSuccess != null) onSuccess(JsonConvert.DeserializeObject<ResponceMessage[]>(response.Text));
                    },
                    onFail));
        }

        public void GetInboxKeysAsk(System.Action<ResponceMessage[]> onSuccess, System.Action<int> onFail = null)
        {
            var url = string.Format("{0}/key-gift", BaseServerURL);
            var request = new HTTP.Request("GET", url);
            request.headers.Set("access-token", _accessToken);
            StartCoroutine(SendRequest(request,
                    response =>
                    {
                        if (response.Text == "[]")
                        {
                            if (onSuccess != null) onSuccess(null);
                            return;
                        }
                        if (onSuccess != null) onSuccess(JsonConvert.DeserializeObject<ResponceMessage[]>(response.Text));
                    },
                    onFail));
        }

        /// <summary>
        /// Like PutInboxLives, the message id is both the last path segment and the status value in
        /// the body.
        /// </summary>
        public void PutInboxKeys(string messageId, System.Action onSuccess, System.Action<int> onFail = null)
        {
            var url = string.Format("{0}/key-gift/{1}", BaseServerURL, messageId);
            var request = new HTTP.Request("PUT", url);
            request.headers.Set("access-token", _accessToken);
            var body = new
            {
                status = messageId
            };
            request.Text = JsonConvert.SerializeObject(body);
            StartCoroutine(SendRequest(request, response =>
            {
                if (onSuccess != null) onSuccess();
            }, onFail));
        }

        public void SendInboxKeys(List<RequestSendKey> ids, System.Action onSuccess, System.Action<int> onFail = null)
        {
            // An empty list returns before any request is built, and neither callback is called.
            if (ids.Count == 0)
            {
                return;
            }
            var url = string.Format("{0}/key-gift", BaseServerURL);
            var request = new HTTP.Request("POST", url);
            request.headers.Set("access-token", _accessToken);
            // The list is copied to an array and sent under keysgifts, each RequestSendKey
            // serialized by Json.NET.
            var body = new
            {
                keysgifts = ids.ToArray()
            };
            request.Text = JsonConvert.SerializeObject(body);
            StartCoroutine(SendRequest(request, response =>
            {
                if (onSuccess != null) onSuccess();
            }, onFail));
        }

        /// <summary>
        /// Mirrors DeleteInboxLives on the key-gift path.
        /// </summary>
        public void DeleteInboxKeys(string messageId, System.Action onSuccess = null, System.Action<int> onFail = null)
        {
            var url = string.Format("{0}/key-gift/{1}", BaseServerURL, messageId);
            var request = new HTTP.Request("DELETE", url);
            request.headers.Set("access-token", _accessToken);
            StartCoroutine(SendRequest(request, response =>
            {
                if (onSuccess != null) onSuccess();
            }, onFail));
        }

        /// <summary>
        /// Mirrors OptionsInboxLives on /key-gift.
        /// </summary>
        public void OptionsInboxKeys(System.Action<ResponceMessageLock> onSuccess = null, System.Action<int> onFail = null)
        {
            var url = string.Format("{0}/key-gift", BaseServerURL);
            var request = new HTTP.Request("OPTIONS", url);
            request.headers.Set("access-token", _accessToken);
            StartCoroutine(SendRequest(request, response =>
            {
                if (onSuccess != null) onSuccess(JsonConvert.DeserializeObject<ResponceMessageLock>(response.Text));
            }, onFail));
        }

        /// <summary>
        /// SetCoins, SetPhizzwizard and SetPowerUps each post to a /player/set-... endpoint and
        /// ignore the reply body.
        /// </summary>
        public void SetCoins(int coins, System.Action onSuccess = null, System.Action<int> onFail = null)
        {
            var url = string.Format("{0}/player/set-coins", BaseServerURL);
            var request = new HTTP.Request("POST", url);
            request.headers.Set("access-token", _accessToken);
            var body = new
            {
                coins = coins
            };
            request.Text = JsonConvert.SerializeObject(body);
            StartCoroutine(SendRequest(request, response =>
            {
                if (onSuccess != null) onSuccess();
            }, onFail));
        }

        public void SetPhizzwizard(int phizzwizard, System.Action onSuccess = null, System.Action<int> onFail = null)
        {
            var url = string.Format("{0}/player/set-phizzwizards", BaseServerURL);
            var request = new HTTP.Request("POST", url);
            request.headers.Set("access-token", _accessToken);
            var body = new
            {
                phizzwizards = phizzwizard
            };
            request.Text = JsonConvert.SerializeObject(body);
            StartCoroutine(SendRequest(request, response =>
            {
                if (onSuccess != null) onSuccess();
            }, onFail));
        }

        public void SetPowerUps(RequestPowerUp requestPowerUp, System.Action onSuccess = null, System.Action<int> onFail = null)
        {
            var url = string.Format("{0}/player/set-boosters", BaseServerURL);
            var request = new HTTP.Request("POST", url);
            request.headers.Set("access-token", _accessToken);

            // RequestPowerUp is serialized as a whole, so its public members and any Json
            // attributes on them set the body's shape.
            request.Text = JsonConvert.SerializeObject(requestPowerUp);
            StartCoroutine(SendRequest(request, response =>
            {
                if (onSuccess != null) onSuccess();
            }, onFail));
        }

        /// <summary>
        /// Skips a null array. Otherwise each entry is converted with GetLevelConfig and saved one
        /// at a time through the SQL game service.
        /// </summary>
        private void SaveLevelsToDataBase(ResponseLevel[] result)
        {
            if (result == null) return;

            for (var i = 0; i < result.Length; i++)
            {
                MonoSingleton<AppContext>.Instance.SQLGameService.SaveLevel(result[i].GetLevelConfig());
            }
        }

        private void SaveComplexityToDataBase(Dictionary<int, ResponseLevelComplexity[]> result)
        {
            // A null or empty map writes nothing; otherwise SaveComplexity is called once per key
            // with that key's array.
            if (result == null || result.Count == 0) return;
            foreach (var value in result)
                MonoSingleton<AppContext>.Instance.SQLGameService.SaveComplexity(value.Key, value.Value);
        }

        /// <summary>
        /// For each outer key, each inner entry is converted and saved on its own under that outer
        /// key, so an outer entry holding three inner entries leads to three SaveSeeds calls.
        /// </summary>
        private void SaveSeedsToDataBase(Dictionary<int, Dictionary<int, ResponseSeed[]>> result)
        {
            if (result == null) return;

            foreach (var item in result)
            {
                foreach (var subItem in item.Value)
                {
                    var seedList = new SeedContainer[subItem.Value.Length];
                    for (var i = 0; i < subItem.Value.Length; i++)
                    {
                        // The inner key is passed to the conversion, and each container's seed_id
                        // is copied from the converted seed's id.
                        var seed = subItem.Value[i].ConvertToSeedObject(subItem.Key);
                        seedList[i] = new SeedContainer();
                        seedList[i].seed = seed;
                        seedList[i].seed_id = seed.id;
                    }
                    MonoSingleton<AppContext>.Instance.SQLGameService.SaveSeeds(item.Key, seedList);
                }
            }
        }

        private void SetFacebookIDRequest(string id, System.Action<ResponseSetFB> onSuccess, System.Action<int> onFail = null)
        {
            var url = string.Format("{0}/player/set-fb", BaseServerURL);
            var request = new HTTP.Request("POST", url);
            request.headers.Set("access-token", _accessToken);
            var body = new
            {
                fb_id = id
            };
            request.Text = JsonConvert.SerializeObject(body);
            StartCoroutine(SendRequest(request, response =>
            {
                // As in the debug login, each literal null in the body becomes 0 before parsing
                // into ResponseSetFB.
                var correctText = response.Text.Replace("null", "0");
                if (onSuccess != null) onSuccess(JsonConvert.DeserializeObject<ResponseSetFB>(correctText));
            }, onFail));
        }

        /// <summary>
        /// All requests pass through here, and failures reach onFail as one int. NOT_CONNECTION
        /// means no route before sending, RESPONSE_EXCEPTION means the send threw, and otherwise
        /// onFail gets the response's own status when it differs from RESPONSE_SUCCESS.
        /// </summary>
        private IEnumerator SendRequest(HTTP.Request request, System.Action<HTTP.Response> onSuccess, System.Action<int> onFail)
        {
            if (!IsConnect())
            {
                if (onFail != null) onFail(ResponseStatus.NOT_CONNECTION);
                yield break;
            }

            // Waits until the send completes; exception and response are read only after this.
            yield return request.Send();
            if (request.exception != null)
            {
                if (onFail != null) onFail(ResponseStatus.RESPONSE_EXCEPTION);
                yield break;
            }
            var response = request.response;
            if (response.status != ResponseStatus.RESPONSE_SUCCESS)
            {
                if (onFail != null) onFail(response.status);
                yield break;
            }
            // onSuccess runs inside the coroutine, so an exception from a parsing lambda ends the
            // coroutine here and does not reach onFail.
            if (onSuccess != null) onSuccess(response);
        }

        /// <summary>
        /// Loops while the coroutine lives, checking reachability every 5 seconds.
        /// </summary>
        private IEnumerator CheckConnectionRequest()
        {
            while (true)
            {
                var status = Application.internetReachability;
                if (status == NetworkReachability.NotReachable)
                {
                    // OnConnectionLost fires only when the state changes from connected to
                    // unreachable, not on each unreachable poll.
                    if (_isConnection) OnConnectionLost();
                    _isConnection = false;
                    yield return new WaitForSeconds(5);
                    continue;
                }
                // Reached on the change from not connected to reachable, which includes the first
                // reachable poll, because _isConnection starts false.
                if (!_isConnection)
                {
                    // call login after reconnect
                    if (!_isLogged)
                    {
                        Login(null, null);
                    }
                    if (OnConnectionSucess != null) OnConnectionSucess();
                }
                _isConnection = true;
                yield return new WaitForSeconds(5);
            }
        }

        /// <summary>
        /// Reads reachability directly instead of _isConnection, so it shows the current state
        /// between polls. Reachability only says a network route exists, not that the server will
        /// answer.
        /// </summary>
        public static bool IsConnect()
        {
            NetworkReachability connection = Application.internetReachability;

            return !(connection == NetworkReachability.NotReachable);
        }
    }
}
