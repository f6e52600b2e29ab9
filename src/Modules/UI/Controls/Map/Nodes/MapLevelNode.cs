/*
 * Renders one level marker on the map. Setup copies a Level's numbers and star count into child
 * panels, fills the friends panel, and picks a background sprite and outline color by priority. If
 * any friend still lacks an avatar sprite and is not a silhouette, the node subscribes to the
 * avatar loader's completion event and redraws the friends on each load. It unsubscribes once
 * every friend has a sprite or is a silhouette. Clear undoes this and drops the service
 * references, so Setup must run again before SetPlayerPanel, which reads the sprite provider.
 * Clicks are forwarded through the Clicked event, with the node itself as the argument.
 */
using System;
using System.Collections.Generic;
using Common.Tools.Singleton;
using Modules.App.Context;
using Modules.App.Domain;
using Modules.App.Services.Facebook;
using Modules.App.Services.Resource;
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Modules.UI.Controls.Map.Nodes
{
    public class MapLevelNode : UIViewBase
    {
        #region Fields

        [SerializeField] 
        private Text _textLevelNumber;
        [SerializeField]
        private Image _imageHolder;
        [SerializeField]
        private NicerOutline _outlineLevelNumber;
        [SerializeField]
        private MapLevelNodeStars _panelStars;
        [SerializeField]
        private MapLevelNodePlayer _panelPlayer;
        [SerializeField]
        private MapLevelNodeFriends _panelFriends;
        [SerializeField]
        private GameObject _objectVFX;

        /// <summary>
        /// True while UpdateAvatarsFriends is subscribed to the loader's EventLoadingComplete. It
        /// keeps SetupAvatarsFriends from adding a second subscription and tells Clear whether to
        /// unsubscribe.
        /// </summary>
        private bool _connectToEvent;

        private int _levelNumber;
        private int _levelConfigNumber;

        /// <summary>
        /// This is the same list instance passed to Setup. When a subscription was active, Clear
        /// empties it, so the caller's list is emptied too.
        /// </summary>
        private List<FBFriend> _friends;

        private SpriteProvider _spriteProvide;
        private AvatarsLoaderService _avatarsLoaderService;

        #endregion

        #region Events

        public event Action<MapLevelNode> Clicked;

        #endregion

        #region Props

        public int LevelNumber { get { return _levelNumber; } }

        public int LevelConfigNumber { get { return _levelConfigNumber; } }

        /// <summary>
        /// World-space z of _cachedTransform, which is inherited from the base view.
        /// </summary>
        public float ZPosition
        {
            get { return _cachedTransform.position.z; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Services are fetched from the AppContext singleton on every call and kept in fields for
        /// Clear, SetPlayerPanel and the avatar callback.
        /// </summary>
        public void Setup(Level level, List<FBFriend> users)
        {
            var appContext = MonoSingleton<AppContext>.Instance;
            var colorProvider = appContext.ColorProvider;

            _spriteProvide = appContext.SpriteProvider;
            _avatarsLoaderService = appContext.AvatarsLoaderService;
            _friends = users;
            _levelNumber = level.LevelNumber;
            _levelConfigNumber = level.LevelConfigNumber;

            _panelStars.Setup(level.AmountStars);
            // Stars are always set up from AmountStars, but shown only for completed levels.
            _panelStars.SetVisible(level.IsLevelCompleted);

            // _friends must already be assigned here, because SetupAvatarsFriends scans it to
            // decide whether to subscribe for late avatars.
            SetupAvatarsFriends();
            SetLevelNumber(level.LevelNumber);
            SetVFXVisible(level.IsLevelSelected);

            // The priority is selected, completed, difficult, giant, then locked. A level that is
            // both selected and completed gets the selected sprite and outline, and a level with
            // no flag set falls through to the locked pair.
            if (level.IsLevelSelected)
            {
                SetLevelImage(_spriteProvide.LevelSelectedSprite);
                SetLevelOutline(colorProvider.OutlineSelectedColor);
            }
            else if (level.IsLevelCompleted)
            {
                SetLevelImage(_spriteProvide.LevelCompletedSprite);
                SetLevelOutline(colorProvider.OutlineCompletedColor);
            }
            else if (level.IsLevelDifficult)
            {
                SetLevelImage(_spriteProvide.LevelDifficultSprite);
                SetLevelOutline(colorProvider.OutlineDifficultColor);
            }
            else if (level.IsLevelGiant)
            {
                SetLevelImage(_spriteProvide.LevelGiantSprite);
                SetLevelOutline(colorProvider.OutlineGiantColor);
            }
            else
            {
                SetLevelImage(_spriteProvide.LevelLockedSprite);
                SetLevelOutline(colorProvider.OutlineLockedColor);
            }
        }

        /// <summary>
        /// The loader event is only touched when a subscription was recorded. Afterwards every
        /// service reference is null, so this node needs Setup before further use.
        /// </summary>
        public void Clear()
        {
            _panelFriends.Clear();
            _panelPlayer.Clear();

            _spriteProvide = null;

            if (_connectToEvent)
            {
                _friends.Clear();
                _connectToEvent = false;
                _avatarsLoaderService.EventLoadingComplete -= UpdateAvatarsFriends;
            }

            _friends = null;
            _avatarsLoaderService = null;
        }

        public void SetVFXVisible(bool isVisible)
        {
            _objectVFX.SetActive(isVisible);
        }

        /// <summary>
        /// When the level is not selected, MapLevelNodePlayer.Setup returns without changing
        /// anything, so the sprite argument has no effect. A selected level with a null sprite
        /// shows ProfileEmpty instead. Both branches read _spriteProvide, which is null after
        /// Clear.
        /// </summary>
        public void SetPlayerPanel(bool isLevelSelected, Sprite sprite)
        {
            if (isLevelSelected)
            {
                if (sprite == null)
                {
                    _panelPlayer.Setup(isLevelSelected, _spriteProvide.ProfileEmpty);
                }
                else
                {
                    _panelPlayer.Setup(isLevelSelected, sprite);
                }
            }
            else
            {
                _panelPlayer.Setup(isLevelSelected, _spriteProvide.ProfileEmpty);
            }
        }

        public void SetLevelNumber(int levelNumber)
        {
            _textLevelNumber.text = levelNumber.ToString();
        }

        #endregion

        #region Private methods

        private void SetLevelImage(Sprite sprite)
        {
            _imageHolder.sprite = sprite;
        }

        private void SetLevelOutline(Color32 color)
        {
            _outlineLevelNumber.effectColor = color;
        }

        /// <summary>
        /// Subscribes at most once: the scan stops at the first friend whose Sprite is null and who
        /// is not a silhouette. For friends [has sprite, silhouette, no sprite], it subscribes on
        /// the third. The panel is set up even for a null list, which MapLevelNodeFriends.Setup
        /// ignores.
        /// </summary>
        private void SetupAvatarsFriends()
        {
            if (!_connectToEvent && _friends != null)
            {
                for (int i = 0, iCount = _friends.Count; i < iCount; i++)
                {
                    if (_friends[i].Sprite == null && !_friends[i].IsSilhouette)
                    {
                        _avatarsLoaderService.EventLoadingComplete += UpdateAvatarsFriends;
                        _connectToEvent = true;
                        break;
                    }
                }
            }

            _panelFriends.Setup(_friends);
        }

        /// <summary>
        /// The friend argument is not used. Every load event rechecks the whole list and redraws
        /// all friend slots.
        /// </summary>
        private void UpdateAvatarsFriends(FBFriend friend)
        {
            CheckAvatarsFriends();
            _panelFriends.Setup(_friends);
        }

        /// <summary>
        /// Unsubscribes only when every friend has a sprite or is a silhouette. The first friend
        /// still waiting for an avatar makes it return and keep the subscription. An empty list
        /// unsubscribes at once.
        /// </summary>
        private void CheckAvatarsFriends()
        {
            if (_connectToEvent && _friends != null)
            {
                for (int i = 0, iCount = _friends.Count; i < iCount; i++)
                {
                    if (_friends[i].Sprite == null && _friends[i].IsSilhouette)
                    {
                        continue;
                    }
                    else if (_friends[i].Sprite == null && !_friends[i].IsSilhouette)
                    {
                        return;
                    }
                }

                _connectToEvent = false;
                _avatarsLoaderService.EventLoadingComplete -= UpdateAvatarsFriends;
            }
        }

        /// <summary>
        /// Raises Clicked with this node through OnClicked, which skips the call when there are no
        /// subscribers.
        /// </summary>
        public void OnClick()
        {
            OnClicked();
        }

        private void OnClicked()
        {
            if (Clicked != null)
            {
                Clicked(this);
            }
        }

        #endregion
    }
}
