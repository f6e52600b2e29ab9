/*
 * A Unity test harness that links a device account to Facebook and exercises the game backend by
 * hand. Awake shows the device id and builds the Facebook service; Login signs into the backend
 * with that id and, only on success, into Facebook. A successful Facebook login fans out into
 * independent requests that fill the coin and booster fields, the friends-on-map list, the four
 * lives and keys inbox panels and the level score panel, each row an instantiated prefab. Buttons
 * on inbox rows answer or consume an entry by the id stored in the row, and LogOut destroys the
 * active rows in every panel before ShowUI swaps back to the logged-out view.
 */
using Modules.App.Services.Network;
using Modules.App.Services.Network.Response;
using RGPlugins.Utilities;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.Services.Facebook.Test
{
    public class TestFacebookService : MonoBehaviour
    {
        public GameObject LoggedInUI;
        public GameObject NotLoggedInUI;
        public Image profileImage;
        public Text userName;

        /// <summary>
        /// Filled from the backend in SetFaceBookId after login and read back by SetCoints and
        /// SetPowerUp, so editing them and pressing the matching button pushes new values to the
        /// server.
        /// </summary>
        public InputField coins, imeldaBooster, humpyBooster, KittyBooster, jackJill, kittensBooster;
        public Transform FriendListOnMap;
        public GameObject PrefabFriendOnMap;

        public InputField inpNumberLevel, inpNumberScore;
        public Transform MapPanel;
        public GameObject PrefabLevel;

        /// <summary>
        /// fbTokenForLife and fbTokenForKeys hold the single recipient for SendFacebookLife and
        /// SendFacebookKey, numberLocation is parsed into the key request, and deviceId is filled
        /// in Awake and is what Login sends, so the tester can edit it first.
        /// </summary>
        public InputField fbTokenForLife, fbTokenForKeys, numberLocation, deviceId;

        public Transform AskLivePanel;
        public GameObject PrefabAskLive;

        public Transform LivePanel;
        public GameObject PrefabGetLive;

        public Transform AskKeysPanel;
        public GameObject PrefabAskKeys;

        public Transform KeysPanel;
        public GameObject PrefabGetKeys;

        /// <summary>
        /// Created in Awake and used by every login, photo and share call, so Awake must run before
        /// any of them.
        /// </summary>
        private FacebookService _facebookService;
        /// <summary>
        /// Not assigned in this class; it must be set on the component before Login or any Set,
        /// Send or Get call.
        /// </summary>
        public NetworkService NetworkService;

        void Awake()
        {
            string id = string.Empty;

            id = DeviceInfoManager.GetDeviceUniqueIdentifier();
            deviceId.text = id;
            _facebookService = new FacebookService();
            // Both callbacks only log, and ShowUI runs right after Initialize returns rather than
            // from its completion callback.
            _facebookService.Initialize(() =>
            {
                Debug.Log("Initialize Complete");
            }, () =>
            {
                Debug.Log("Fail");
            });

            ShowUI();
        }

        public void Login()
        {
            // Backend login must succeed before the Facebook login starts; the failure callback is
            // null, so a failed backend login does nothing visible.
            NetworkService.Login(deviceId.text, () =>
            {
                FaceBookLogin();
            }, null);
        }

        public void LogOut()
        {
            _facebookService.Logout();

            // Only active children are destroyed; every row the Create methods add is activated,
            // so inactive children stay. Destroy takes effect at the end of the frame, so the same
            // loop pattern is repeated for all six panels.
            foreach (Transform child in FriendListOnMap)
            {
                if (child.gameObject.activeSelf)
                {
                    Destroy(child.gameObject);
                }
            }

            foreach (Transform child in MapPanel)
            {
                if (child.gameObject.activeSelf)
                {
                    Destroy(child.gameObject);
                }
            }

            foreach (Transform child in AskLivePanel)
            {
                if (child.gameObject.activeSelf)
                {
                    Destroy(child.gameObject);
                }
            }
            foreach (Transform child in LivePanel)
            {
                if (child.gameObject.activeSelf)
                {
                    Destroy(child.gameObject);
                }
            }

            foreach (Transform child in AskKeysPanel)
            {
                if (child.gameObject.activeSelf)
                {
                    Destroy(child.gameObject);
                }
            }

            foreach (Transform child in KeysPanel)
            {
                if (child.gameObject.activeSelf)
                {
                    Destroy(child.gameObject);
                }
            }

            // After the Facebook logout this normally switches to the logged-out panel.
            ShowUI();
        }

        public void Share()
        {
            _facebookService.ShareLink();
        }

        public void Invite()
        {
            _facebookService.SendMobileRequest();
        }

        public void ShowUI()
        {
            // When logged in, the player's own photo is fetched asynchronously and the sprite and
            // greeting are only set when it arrives, so each call triggers a new fetch.
            if (_facebookService.IsLogged)
            {
                LoggedInUI.SetActive(true);
                NotLoggedInUI.SetActive(false);

                _facebookService.RetrieveProfileMePhoto((result, image) =>
                {
                    // The sprite covers the whole texture with a centred pivot; the same
                    // construction is used for every avatar below.
                    profileImage.sprite = Sprite.Create(image, new Rect(0, 0, image.width, image.height), new Vector2(0.5f, 0.5f));

                    userName.text = "Hello " + _facebookService.GetPlayerFBInfo().Name;
                });

            }
            else
            {
                LoggedInUI.SetActive(false);
                NotLoggedInUI.SetActive(true);
            }
        }

        public void SetLastLevelComplete()
        {
            // Empty fields parse to 0 and either 0 aborts; for example level "5" with an empty
            // score sends nothing.
            int numberLevel = parsetToInt(inpNumberLevel.text);
            int numberScore = parsetToInt(inpNumberScore.text);

            if (numberLevel == 0 || numberScore == 0)
            {
                return;
            }

            // The score is sent only from SetLevel's success callback, so a failed SetLevel skips
            // it; both failure callbacks are null.
            NetworkService.SetLevel(numberLevel, () =>
            {
                Debug.Log("Set Level (" + numberLevel + ") : Complete");

                NetworkService.SetLevelScore(numberLevel, numberScore, () =>
                {
                    Debug.Log("Set Level (" + numberLevel + ") Score : Complete");

                }, null);

            }, null);
        }

        public void SetCoints()
        {
            // An empty field sends 0 coins; failures log the code returned by the service.
            int coins = parsetToInt(this.coins.text);
            NetworkService.SetCoins(coins, () =>
            {
                Debug.Log("Sec Conins " + coins + " : Success");

            }, (code) =>
            {
                Debug.Log("Sec Conins " + coins + " : Fail(" + code + ")");
            });
        }

        public void SetPowerUp()
        {
            // All five booster counts are sent together every time, with each empty field becoming
            // 0.
            Network. Request.RequestPowerUp powerups = new Network. Request.RequestPowerUp();
            powerups.imelda_booster = parsetToInt(imeldaBooster.text);
            powerups.humpty_booster = parsetToInt(humpyBooster.text);
            powerups.kitty_booster = parsetToInt(KittyBooster.text);
            powerups.jack_and_jill_booster = parsetToInt(jackJill.text);
            powerups.kittens_booster = parsetToInt(kittensBooster.text);

            NetworkService.SetPowerUps(powerups, () =>
            {
                Debug.Log("Sec PowerUp : Success");

            }, (code) =>
            {
                Debug.Log("Sec PowerUp : Fail(" + code + ")");
            });
        }

        public void SendFacebookLife()
        {
            List<string> users = new List<string>();
            // The backend call takes a list, but this harness always sends exactly one recipient.
            users.Add(fbTokenForLife.text);

            NetworkService.SendInboxLives(users, () =>
            {
                Debug.Log("Send Life to Friend : Success");

            }, (value) =>
            {
                Debug.Log("Send Life to Friend : Failt(" + value + ")");
            });

        }

        public void SendFacebookKey()
        {
            List<Network.Request.RequestSendKey> users = new List<Network.Request.RequestSendKey>();
            // An empty location field becomes 0 through parsetToInt.
            users.Add(new Network.Request.RequestSendKey() { to_player = fbTokenForKeys.text, location = parsetToInt(numberLocation.text) });

            NetworkService.SendInboxKeys(users, () =>
            {
                Debug.Log("Send Key to Friend : Success");

            }, (value) =>
            {
                Debug.Log("Send Key to Friend : Failt(" + value + ")");
            });

        }

        public void SendLive(Transform askLive)
        {
            // Child 1 of an ask-lives row holds the inbox entry id written by CreateAskLive; the
            // row is removed only when the PUT succeeds.
            string id = askLive.GetChild(1).GetComponent<Text>().text;

            NetworkService.PutInboxLives(id, () =>
            {
                Debug.Log("Send success");
                Destroy(askLive.gameObject);

            }, null);
        }

        public void GetLive(Transform live)
        {
            // Reads the entry id that CreateLive placed in child 1; the row is destroyed only
            // after the delete succeeds.
            string id = live.GetChild(1).GetComponent<Text>().text;

            NetworkService.DeleteInboxLives(id, () =>
            {
                Debug.Log("Delete success");
                Destroy(live.gameObject);
            }, null);
        }

        public void SendKeys(Transform askKeys)
        {
            // Same row layout as SendLive, using the id CreateAskKeys wrote to child 1.
            string id = askKeys.GetChild(1).GetComponent<Text>().text;

            NetworkService.PutInboxKeys(id, () =>
            {
                Debug.Log("Send success");
                Destroy(askKeys.gameObject);
            }, null);
        }

        public void GetKeys(Transform keys)
        {
            // Same row layout as GetLive, using the id CreateKeys wrote to child 1.
            string id = keys.GetChild(1).GetComponent<Text>().text;

            NetworkService.DeleteInboxKeys(id, () =>
            {
                Debug.Log("Delete success");
                Destroy(keys.gameObject);

            }, null);
        }

        //--------------------------- Helper --------------------------------------
        int parsetToInt(string value)
        {
            // Null or empty text gives 0; anything else goes to int.Parse, which throws on
            // non-numeric text or values outside the int range.
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }

            return int.Parse(value);
        }

        void FaceBookLogin()
        {
            // Logs the error and cancel flag first; only a result with no error and no
            // cancellation starts the data loads, but ShowUI runs in every case.
            _facebookService.Login(result =>
            {
                Debug.Log(result.Error + " " + result.Cancelled);

                if (result.Error == null && !result.Cancelled)
                {
                    Debug.Log("FB : Log In success");

                    // The same user_id is sent to the backend and reused as the id for the
                    // player's score lookup.
                    SetFaceBookId((string)result.ResultDictionary["user_id"]);
                    GetFirendPosition();
                    GetInviteToLife();
                    // These six requests are independent and their callbacks can arrive in any
                    // order, each filling its own panel.
                    GetSendLife();
                    GetInviteToKeys();
                    GetSendKeys();
                    GetCurrentUserProgress((string)result.ResultDictionary["user_id"]);
                }
                ShowUI();
            });
        }

        void SetFaceBookId(string id)
        {
            NetworkService.SetFacebookID(id, (response) =>
            {
                // Concatenating with an empty string turns the numeric response values into field
                // text.
                coins.text = string.Empty + response.coins;


                Debug.Log(response.coins);

                imeldaBooster.text = string.Empty + response.imelda_booster;
                humpyBooster.text = string.Empty + response.humpty_booster;
                KittyBooster.text = string.Empty + response.kitty_booster;
                jackJill.text = string.Empty + response.jack_and_jill_booster;
                kittensBooster.text = string.Empty + response.kittens_booster;
            }, null);
        }

        void GetFirendPosition()
        {
            _facebookService.RetrieveFacebookFriendsList((fbResult, friends) =>
            {
                // Friend ids are copied into a parallel array so that index j in the match loop
                // below also picks the matching FBFriend.
                string[] friendsId = new string[friends.Count];
                for (int i = 0; i < friendsId.Length; i++)
                {
                    friendsId[i] = friends[i].ID;
                }

                // With no friends the backend request is skipped entirely.
                if (friendsId.Length == 0)
                {
                    return;
                }
                NetworkService.GetFriendsLastUnlockedLevels(friendsId, (response) =>
                {
                    if (response == null)
                    {
                        return;
                    }
                    // Every response entry is compared with every friend id; for example friends
                    // [A, B] and a response [{B, 7}] produce one icon for B showing level 7.
                    for (int i = 0; i < response.Count; i++)
                    {
                        for (int j = 0; j < friendsId.Length; j++)
                        {
                            if (response[i].fbID == friendsId[j])
                            {
                                CreateFriendIconOnMap(friends[j], response[i].lastUnlockedLvl);
                            }
                        }
                    }
                }, null);
            });
        }

        void GetSendLife()
        {
            NetworkService.GetInboxLives((response) =>
            {
                if (response == null)
                {
                    return;
                }

                // Lives this player sent: each row shows the recipient and keeps the entry id that
                // GetLive later deletes.
                for (int i = 0; i < response.Length; i++)
                {
                    CreateLive(response[i].to_player, response[i].id);
                }
            }, null);
        }

        void GetInviteToLife()
        {
            NetworkService.GetInboxLivesAsk((response) =>
            {
                if (response == null)
                {
                    return;
                }

                // Lives asked of this player: rows show the sender and keep the entry id SendLive
                // answers.
                for (int i = 0; i < response.Length; i++)
                {
                    CreateAskLive(response[i].from_player, response[i].id);
                }
            }, null);
        }

        void GetSendKeys()
        {
            NetworkService.GetInboxKeys((response) =>
            {
                if (response == null)
                {
                    return;
                }

                // Keys this player sent; rows feed GetKeys.
                for (int i = 0; i < response.Length; i++)
                {
                    CreateKeys(response[i].to_player, response[i].id);
                }
            }, null);
        }

        /// <summary>
        /// Callers pass the player id as id and the inbox entry id as time; time goes to child 1,
        /// which SendLive reads back, and id goes to child 2 and is used to fetch the avatar for
        /// child 0, which appears only when the photo arrives.
        /// </summary>
        void CreateAskLive(string id, string time)
        {
            GameObject obj = Instantiate(PrefabAskLive);

            obj.SetActive(true);
            obj.transform.SetParent(AskLivePanel);
            obj.transform.GetChild(1).GetComponent<Text>().text = time;
            obj.transform.GetChild(2).GetComponent<Text>().text = id;

            _facebookService.RetrieveProfilePhoto(id, (result, image) =>
            {
                obj.transform.GetChild(0).GetComponent<Image>().sprite = Sprite.Create(image, new Rect(0, 0, image.width, image.height), new Vector2(0.5f, 0.5f));
            });
        }

        void GetInviteToKeys()
        {
            NetworkService.GetInboxKeysAsk((response) =>
            {
                // Logs the response before the null check, so a null result is still logged.
                Debug.Log(response);
                if (response == null)
                {
                    return;
                }

                for (int i = 0; i < response.Length; i++)
                {
                    CreateAskKeys(response[i].from_player, response[i].id);
                }
            }, null);
        }

        /// <summary>
        /// Same layout as CreateAskLive, parented to AskKeysPanel and read back by SendKeys.
        /// </summary>
        void CreateAskKeys(string id, string time)
        {
            GameObject obj = Instantiate(PrefabAskKeys);

            obj.SetActive(true);
            obj.transform.SetParent(AskKeysPanel);
            obj.transform.GetChild(1).GetComponent<Text>().text = time;
            obj.transform.GetChild(2).GetComponent<Text>().text = id;

            _facebookService.RetrieveProfilePhoto(id, (result, image) =>
            {
                obj.transform.GetChild(0).GetComponent<Image>().sprite = Sprite.Create(image, new Rect(0, 0, image.width, image.height), new Vector2(0.5f, 0.5f));
            });
        }

        /// <summary>
        /// Same layout as CreateAskLive, parented to KeysPanel and read back by GetKeys.
        /// </summary>
        void CreateKeys(string id, string time)
        {
            GameObject obj = Instantiate(PrefabGetKeys);
            obj.SetActive(true);
            obj.transform.SetParent(KeysPanel);
            obj.transform.GetChild(1).GetComponent<Text>().text = time;
            obj.transform.GetChild(2).GetComponent<Text>().text = id;

            _facebookService.RetrieveProfilePhoto(id, (result, image) =>
            {
                obj.transform.GetChild(0).GetComponent<Image>().sprite = Sprite.Create(image, new Rect(0, 0, image.width, image.height), new Vector2(0.5f, 0.5f));
            });
        }

        /// <summary>
        /// Same layout as CreateAskLive, parented to LivePanel and read back by GetLive.
        /// </summary>
        void CreateLive(string id, string time)
        {
            GameObject obj = Instantiate(PrefabGetLive);

            obj.SetActive(true);
            obj.transform.SetParent(LivePanel);
            obj.transform.GetChild(1).GetComponent<Text>().text = time;
            obj.transform.GetChild(2).GetComponent<Text>().text = id;

            _facebookService.RetrieveProfilePhoto(id, (result, image) =>
            {
                obj.transform.GetChild(0).GetComponent<Image>().sprite = Sprite.Create(image, new Rect(0, 0, image.width, image.height), new Vector2(0.5f, 0.5f));
            });
        }

        /// <summary>
        /// Child 1 shows the friend's name and child 2 the last unlocked level; the avatar is
        /// filled into child 0 when the photo arrives.
        /// </summary>
        void CreateFriendIconOnMap(FBFriend friend, int numberLevel)
        {
            GameObject friendOnMap = Instantiate(PrefabFriendOnMap);
            friendOnMap.transform.SetParent(FriendListOnMap);
            friendOnMap.SetActive(true);

            friendOnMap.transform.GetChild(1).GetComponent<Text>().text = friend.Name;
            friendOnMap.transform.GetChild(2).GetComponent<Text>().text = string.Empty + numberLevel;

            _facebookService.RetrieveProfilePhoto(friend.ID, (result, image) =>
            {
                friendOnMap.transform.GetChild(0).GetComponent<Image>().sprite = Sprite.Create(image, new Rect(0, 0, image.width, image.height), new Vector2(0.5f, 0.5f));
            });
        }

        void GetCurrentUserProgress(string id)
        {
            // A null response leaves MapPanel empty; otherwise each entry becomes one level and
            // score row.
            NetworkService.GetPlayerScores(id, 1, 999, (response) =>
            {
                if (response == null)
                {
                    return;
                }
                for (int i = 0; i < response.Count; i++)
                {
                    CreateLevelScoreOnMap(response[i].level_id, response[i].score);
                }


            }, null);
        }

        /// <summary>
        /// Unlike the other rows, the level prefab has no image: child 0 is the level id and child
        /// 1 the score.
        /// </summary>
        void CreateLevelScoreOnMap(int levelId, int score)
        {
            GameObject level = Instantiate(PrefabLevel);
            level.transform.SetParent(MapPanel);
            level.SetActive(true);

            level.transform.GetChild(0).GetComponent<Text>().text = string.Empty + levelId;
            level.transform.GetChild(1).GetComponent<Text>().text = string.Empty + score;
        }
    }
}
