/*
 * Drives the normal level target popup in three contexts read from the temp model: before a level,
 * after a failed level and after a completed level. On each showing it reads the level number, any
 * stored progress and the target. It builds the goal items or score and the friends leaderboard,
 * then sets texts, buttons, sounds, analytics and billboards for the context, and finally the
 * narrative character and stars. The button handlers record in the temp model whether a restart
 * was chosen and hide the popup. A flag records whether the avatar loader's completion event is
 * subscribed, and Deactivation removes that subscription.
 */
using System.Collections.Generic;
using Modules.App.Domain;
using Modules.App.Domain.Types;
using Modules.App.Models.Types.Const;
using Modules.App.Services.SQLite.Wrap;
using Modules.Mediators.Base;
using Modules.UI.Controls.Common.Panels.Goal;
using Modules.UI.Controls.Common.Panels.Goal.Items;
using Modules.UI.Controls.Common.Popups;
using Modules.UI.Popups.LevelTarget;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.type;
using UnityEngine;

using Object = UnityEngine.Object;

namespace Modules.Mediators.Popups.LevelTargetNormal
{
    public class LevelTargetNormalPopupMediator : PopupViewMediator
    {
        /// <summary>
        /// Set once a leaderboard row is still waiting for an avatar and the loader event has been
        /// subscribed. Only Deactivation resets it, together with the unsubscribe.
        /// </summary>
        private bool _connectToEvent;

        /// <summary>
        /// Assigned from the popup's FriendsScores property. Rows added here get their picture set
        /// again on each avatar load.
        /// </summary>
        private List<PanelFriendScoresItem> _friendsScores;

        private PopupLevelTargetNormal _popupLevelTargetNormal;

        #region Overrides of PopupViewMediator

        /// <summary>
        /// Subscribes seven popup events. Deactivation removes the same seven, so any handler added
        /// here also needs a removal there.
        /// </summary>
        protected override void Activation()
        {
            _popupLevelTargetNormal = _uiManager.LevelTargetNormalPopup;
            _popupLevelTargetNormal.Showing += LevelTargetNormalPopup_Showing;
            _popupLevelTargetNormal.Hiding += LevelTargetNormalPopup_Hiding;
            _popupLevelTargetNormal.PlayClicked += LevelTargetNormalPopup_PlayClicked;
            _popupLevelTargetNormal.NextClicked += LevelTargetNormalPopup_NextClicked;
            _popupLevelTargetNormal.RetryClicked += LevelTargetNormalPopup_RetryClicked;
            _popupLevelTargetNormal.CloseClicked += LevelTargetNormalPopup_CloseClicked;
            _popupLevelTargetNormal.FacebookClicked += LevelTargetNormalPopup_FacebookClicked;
        }

        protected override void Deactivation()
        {
            _popupLevelTargetNormal.Showing -= LevelTargetNormalPopup_Showing;
            _popupLevelTargetNormal.Hiding -= LevelTargetNormalPopup_Hiding;
            _popupLevelTargetNormal.PlayClicked -= LevelTargetNormalPopup_PlayClicked;
            _popupLevelTargetNormal.NextClicked -= LevelTargetNormalPopup_NextClicked;
            _popupLevelTargetNormal.RetryClicked -= LevelTargetNormalPopup_RetryClicked;
            _popupLevelTargetNormal.CloseClicked -= LevelTargetNormalPopup_CloseClicked;
            _popupLevelTargetNormal.FacebookClicked -= LevelTargetNormalPopup_FacebookClicked;
            _popupLevelTargetNormal = null;

            // The avatar event is removed only if SetupFriendsLeaderboard subscribed it, which the
            // flag records.
            if (_connectToEvent)
            {
                _connectToEvent = false;
                _avatarsLoaderService.EventLoadingComplete -= UpdateAvatarsFriends;
            }
        }

        #endregion

        #region Private methods

        private void LevelTargetNormalPopup_Showing()
        {
            _soundManager.PlaySfx(AppSounds.WindowOpen);

            int levelNumber = _tempModel.LevelNumber;
            SqLevelProgress levelProgress = _dataService.GetLevelProgress(levelNumber);

            // Holds the stored stars for the level, or 0 when there is no progress row. Each of
            // the three handled contexts below replaces this value.
            int stars = 0;
            if (levelProgress != null)
            {
                stars = levelProgress.GetAmountStar();
            }

            var target = _tempModel.Target; 
            var contextType = _tempModel.PopupLevelTargetContext;

            var type = target.type;

            // Goals and the leaderboard are built before the context switch because they need only
            // the context, the target and the level number.
            SetupTargetGoals(contextType, target);
            SetupFriendsLeaderboard(_dataService.GetFriendsScoreForLevel(levelNumber));

            switch (contextType)
            {
                case PopupLevelTargetContext.PreLevel:
                    // Before play, stored stars take priority; for a level with no progress the
                    // count comes from the target instead.
                    stars = levelProgress != null ? levelProgress.GetAmountStar() : target.getStarsCount();
                    // Each of the three contexts sets a different one of the three flags, so only
                    // one context button is requested at a time.
                    _popupLevelTargetNormal.SetContextButtonVisible(true, false, false);
                    _popupLevelTargetNormal.SetLevelNumber(_localizationManager.GetLocalizateText(AppLocalisation.PrelevelNormalPopupTitle) + " " + levelNumber);
                    _popupLevelTargetNormal.SetPanelsDescriptionTextVisible(true, false);
                    _popupLevelTargetNormal.SetLevelDescription(_localizationManager.GetLocalizateText(AppLocalisation.NormalNarrative + levelNumber));
                    _popupLevelTargetNormal.SetButtonPlayText(_localizationManager.GetLocalizateText(AppLocalisation.PrelevelNormalPopupGoalPlay));
                    var loginOrInfo = _playerModel.CurrentPlayer;
                    // The connect button shows the connect prompt to a player not logged in to
                    // Facebook, and the invite text to a player who is.
                    _popupLevelTargetNormal.SetButtonConnectText(!loginOrInfo.IsLoggedFb
                        ? _localizationManager.GetLocalizateText(AppLocalisation.PrelevelNormalPopupGoalConnect)
                        : _localizationManager.GetLocalizateText(AppLocalisation.WinLevelNormalPopupInvite));
                    _popupLevelTargetNormal.SetTopScoresText(_localizationManager.GetLocalizateText(AppLocalisation.PrelevelNormalPopupGoalLeaderboards));
                    SetPreLevelTargetNormalGoal(type);

                    _upsightService.ShowBillboard(UpsightEvents.LevelStart);
                    break;
                case PopupLevelTargetContext.LevelResultFail:
                    _soundManager.PlayMusic(AppSounds.LoseMelody, false);
                    // After a level, stars come from the target rather than from stored progress,
                    // so the run just played is what is shown and what the analytics below record.
                    stars = target.getStarsCount();
                    _popupLevelTargetNormal.SetContextButtonVisible(false, true, false);
                    _popupLevelTargetNormal.SetLevelNumber(_localizationManager.GetLocalizateText(AppLocalisation.RetryLevelNormalPopupTitle) + " " + levelNumber);
                    _popupLevelTargetNormal.SetPanelsDescriptionTextVisible(false, true);
                    _popupLevelTargetNormal.SetLevelDescription(_localizationManager.GetLocalizateText(AppLocalisation.RetryLevelNormalPopupInfo));
                    _popupLevelTargetNormal.SetButtonRetryText(_localizationManager.GetLocalizateText(AppLocalisation.RetryLevelNormalPopupRetry));
                    _popupLevelTargetNormal.SetButtonConnectText(_localizationManager.GetLocalizateText(AppLocalisation.RetryLevelNormalPopupInvite));
                    _popupLevelTargetNormal.SetRetryDescriptionText(_localizationManager.GetLocalizateText(AppLocalisation.RetryLevelNormalPopupInfo));
                    SetFailTargetNormalGoal(type);

                    // The level status is set before the result is tracked, and both use the level
                    // number and the star count from the target.
                    _rgAnalyticsService.SetLevelStatus(RgAnalyticsEvents.Lost);
                    _rgAnalyticsService.TrackLevelResult(levelNumber, stars);
                    break;
                case PopupLevelTargetContext.LevelResultComplete:
                    _soundManager.PlayMusic(AppSounds.WinMelody, false);
                    stars = target.getStarsCount();
                    _popupLevelTargetNormal.SetContextButtonVisible(false, false, true);
                    _popupLevelTargetNormal.SetLevelNumber(_localizationManager.GetLocalizateText(AppLocalisation.WinLevelNormalPopupTitle) + " " + levelNumber);
                    _popupLevelTargetNormal.SetPanelsDescriptionTextVisible(true, false);
                    _popupLevelTargetNormal.SetLevelDescription("Gloriumptious");
                    _popupLevelTargetNormal.SetButtonNextText(_localizationManager.GetLocalizateText(AppLocalisation.WinLevelNormalPopupNext));
                    _popupLevelTargetNormal.SetButtonConnectText(_localizationManager.GetLocalizateText(AppLocalisation.WinLevelNormalPopupInvite));
                    _popupLevelTargetNormal.SetTopScoresText(_localizationManager.GetLocalizateText(AppLocalisation.WinLevelNormalPopupLeaderboards));
                    SetCompleteTargetNormalGoal(type);
                    _upsightService.ShowBillboard(UpsightEvents.LevelComplete);

                    _rgAnalyticsService.SetLevelStatus(RgAnalyticsEvents.Won);
                    _rgAnalyticsService.TrackLevelResult(levelNumber, stars);
                    break;
            }

            // The character image is set in every context, but the visibility flag below shows it
            // only before the level.
            NarrativeCharacterType narrativeType = GetNarrativeType(levelNumber);
            Sprite characterSprite = _spriteProvider.GetLevelNarrativeSprite(narrativeType);
            _popupLevelTargetNormal.SetCharacterImage(characterSprite);
            _popupLevelTargetNormal.SetCharacterVisible(contextType == PopupLevelTargetContext.PreLevel);

            // The second argument here and the win decor flag are both true only for a completed
            // level.
            _popupLevelTargetNormal.SetStarsCount(stars, contextType == PopupLevelTargetContext.LevelResultComplete);
            _popupLevelTargetNormal.SetWinDecorVisible(contextType == PopupLevelTargetContext.LevelResultComplete);
        }

        private void LevelTargetNormalPopup_Hiding()
        {
            _soundManager.PlaySfx(AppSounds.WindowClose);
        }

        /// <summary>
        /// Clears the popup's goal content first, then fills either a score (HIGHT_SCORE) or goal
        /// items (the three collectible types). A target type outside these four leaves the content
        /// cleared.
        /// </summary>
        public virtual void SetupTargetGoals(PopupLevelTargetContext contextType, ITarget target)
        {
            _popupLevelTargetNormal.Clear();

            TypeTarget targetType = target.type;
            List<TrSetting> configuration = target.configuration;

            switch (targetType)
            {
                case TypeTarget.HIGHT_SCORE:
                    SetupHighScoreTargetGoal(contextType, configuration);
                    break;
                case TypeTarget.RECIPE:
                case TypeTarget.RECIPE_SPECIAL:
                case TypeTarget.CLEAR_FLOOR:
                    SetupCollectibleTargetGoal(contextType, targetType, configuration);
                    break;
            }
        }

        private void SetupHighScoreTargetGoal(PopupLevelTargetContext contextType, List<TrSetting> targetSettings)
        {
            // Before and after the level the score setting is looked up by NEED_TO_COLLECTED (the
            // level's SCORE setting). Find returns null when no setting matches, and the field access
            // that follows would then throw.
            TrSetting scoresSetting = targetSettings.Find(settings => settings.type == TypeTrSetting.NEED_TO_COLLECTED);

            // Stays 0 for any context other than the three handled below.
            int score = 0;
            switch (contextType)
            {
                // Before play the score to reach is shown; after the level the collected score is
                // shown. For example, needToCollected 5000 and collected 6200 show 5000 before the
                // level and 6200 after it.
                case PopupLevelTargetContext.PreLevel:
                    score = scoresSetting.needToCollected;
                    break;
                case PopupLevelTargetContext.LevelResultFail:
                case PopupLevelTargetContext.LevelResultComplete:
                    score = scoresSetting.collected;
                    break;
            }

            _popupLevelTargetNormal.SetScoresCount(score);
        }

        private void SetupCollectibleTargetGoal(PopupLevelTargetContext contextType, TypeTarget targetType, List<TrSetting> targetSettings)
        {
            // A completed collectible level shows the collected USER_SCORE instead of goal items.
            // If no USER_SCORE setting exists, Find returns null and reading collected throws.
            if (contextType == PopupLevelTargetContext.LevelResultComplete)
            {
                TrSetting scoresSetting = targetSettings.Find(settings => settings.type == TypeTrSetting.USER_SCORE);
                var score = scoresSetting.collected;
                _popupLevelTargetNormal.SetScoresCount(score);
            }
            else
            {
                // CLEAR_FLOOR counts FLOOR settings, while RECIPE and RECIPE_SPECIAL count TRAIN
                // settings. Settings marked optional are filtered out, so only required goals get
                // an item.
                TypeTrSetting collectibleSettingsType = targetType == TypeTarget.CLEAR_FLOOR
                    ? TypeTrSetting.FLOOR
                    : TypeTrSetting.TRAIN;
                var collectiblesSettings = targetSettings.FindAll(settings => settings.type == collectibleSettingsType && settings.optional == false);

                // Adds one goal item for each matching setting, in list order. A target with no
                // matching settings adds no items.
                for (int i = 0, length = collectiblesSettings.Count; i < length; i++)
                {
                    var collectibleSettings = collectiblesSettings[i];
                    int needToCollected = 0;

                    // The number shown depends on the context. For example, a goal of 20 with 4
                    // still left shows 20 before the level and 4 after a failure.
                    switch (contextType)
                    {
                        case PopupLevelTargetContext.PreLevel:
                            needToCollected = collectibleSettings.needToCollected;
                            break;
                        case PopupLevelTargetContext.LevelResultFail:
                            needToCollected = collectibleSettings.leftOfCollected;
                            break;
                        case PopupLevelTargetContext.LevelResultComplete:
                            needToCollected = collectibleSettings.collected;
                            break;
                    }

                    // Floor goals all use the ClearFloor element; other goals map the setting's
                    // component through PanelGoalElements.
                    GoalElementType goalElementType = targetType == TypeTarget.CLEAR_FLOOR
                        ? GoalElementType.ClearFloor
                        : PanelGoalElements.GetGoalElementType(collectibleSettings.component);

                    _popupLevelTargetNormal.AddGoalItem(goalElementType, needToCollected, collectibleSettings.complete);
                }
            }
        }

        /// <summary>
        /// Clears the existing score rows, then adds one instantiated copy of the popup's item
        /// template for each score. Each row gets its rank, its matching friend looked up by FbID
        /// and its picture, and is placed under the scores content. A null list leaves the
        /// leaderboard empty and subscribes nothing.
        /// </summary>
        public void SetupFriendsLeaderboard(List<App.Domain.FbFriendScore> friendsScore)
        {
            _popupLevelTargetNormal.ClearScore();
            if (friendsScore == null)
            {
                return;
            }
            _friendsScores = _popupLevelTargetNormal.FriendsScores;
            // Ranks follow the order of the given list, starting at 1, so the third entry is shown
            // as 3.
            var numberPlayer = 1;
            foreach (var score in friendsScore)
            {
                PanelFriendScoresItem panelScoresItem = Object.Instantiate(_popupLevelTargetNormal.PanelFriendItem);
                panelScoresItem.Setup(score, numberPlayer);
                panelScoresItem.Friend = _friendModel.FindFriendByID(score.FbID);
                panelScoresItem.SetUserPicture(_spriteProvider);
                Transform panelScoresItemTransform = panelScoresItem.transform;
                panelScoresItemTransform.SetParent(_popupLevelTargetNormal.PanelContentScores);
                // SetParent keeps the world transform by default, so the local scale is reset to
                // one after parenting.
                panelScoresItemTransform.localScale = Vector3.one;
                // A row is tracked for a later refresh only when its friend is known, has no
                // sprite yet and is not a silhouette.
                if (panelScoresItem.Friend != null && panelScoresItem.Friend.Sprite == null && panelScoresItem.Friend.IsSilhouette == false)
                {
                    _friendsScores.Add(panelScoresItem);
                    _connectToEvent = true;
                }

                numberPlayer++;
            }

            // Taken off first, so several showings that each set the flag subscribe the handler
            // once, and Deactivation's one removal ends it.
            if (_connectToEvent)
            {
                _avatarsLoaderService.EventLoadingComplete -= UpdateAvatarsFriends;
                _avatarsLoaderService.EventLoadingComplete += UpdateAvatarsFriends;
            }
        }

        /// <summary>
        /// Each completed avatar load makes every tracked row read its picture from the sprite
        /// provider again. The loaded friend passed in is not used to pick a row.
        /// </summary>
        private void UpdateAvatarsFriends(App.Services.Facebook.FBFriend friend)
        {
            if (_connectToEvent)
            {
                for (int i = 0; i < _friendsScores.Count; i++)
                {
                    _friendsScores[i].SetUserPicture(_spriteProvider);
                }
            }
        }

        /// <summary>
        /// Play records a level start for the current level, marks a restart in the temp model and
        /// hides the popup.
        /// </summary>
        private void LevelTargetNormalPopup_PlayClicked()
        {
            _soundManager.PlaySfx(AppSounds.ClickButton);

            _rgAnalyticsService.TrackLevel(RgAnalyticsEvents.LevelStart, _tempModel.LevelNumber);

            _tempModel.IsRestartClicked = true;
            _uiManager.Hide(_popupLevelTargetNormal);
        }

        /// <summary>
        /// Next marks a restart and hides the popup, like Play, but tracks no analytics event.
        /// </summary>
        private void LevelTargetNormalPopup_NextClicked()
        {
            _soundManager.PlaySfx(AppSounds.ClickButton);
            _tempModel.IsRestartClicked = true;
            _uiManager.Hide(_popupLevelTargetNormal);
        }

        /// <summary>
        /// Retry tracks a level retry for the current level before marking the restart and hiding
        /// the popup.
        /// </summary>
        private void LevelTargetNormalPopup_RetryClicked()
        {
            _soundManager.PlaySfx(AppSounds.ClickButton);

            _rgAnalyticsService.TrackLevel(RgAnalyticsEvents.LevelRetry, _tempModel.LevelNumber);

            _tempModel.IsRestartClicked = true;
            _uiManager.Hide(_popupLevelTargetNormal);
        }

        /// <summary>
        /// Plays only the click sound.
        /// </summary>
        private void LevelTargetNormalPopup_FacebookClicked()
        {
            _soundManager.PlaySfx(AppSounds.ClickButton);
        }

        /// <summary>
        /// Close marks that no restart was chosen and clears the goal content before hiding.
        /// </summary>
        private void LevelTargetNormalPopup_CloseClicked()
        {
            _soundManager.PlaySfx(AppSounds.CrossButtonClickSfx);
            _tempModel.IsRestartClicked = false;
            _popupLevelTargetNormal.Clear();
            _uiManager.Hide(_popupLevelTargetNormal);
        }

        /// <summary>
        /// Sets the goal text for each of the four target types. HIGHT_SCORE sets the two panel
        /// flags the opposite way from the collectible types.
        /// </summary>
        private void SetPreLevelTargetNormalGoal(TypeTarget typeTarget)
        {   
            switch (typeTarget)
            {
                case TypeTarget.HIGHT_SCORE:
                    _popupLevelTargetNormal.SetGoalText(_localizationManager.GetLocalizateText(AppLocalisation.PrelevelNormalPopupGoalScoringGoal));
                    _popupLevelTargetNormal.SetGoalPanelsVisible(false, true);
                    break;

                case TypeTarget.CLEAR_FLOOR:
                    _popupLevelTargetNormal.SetGoalText(_localizationManager.GetLocalizateText(AppLocalisation.PrelevelNormalPopupGoalClearTiles));
                    _popupLevelTargetNormal.SetGoalPanelsVisible(true, false);
                    break;

                case TypeTarget.RECIPE_SPECIAL:
                    _popupLevelTargetNormal.SetGoalText(_localizationManager.GetLocalizateText(AppLocalisation.PrelevelNormalPopupGoalDropDream));
                    _popupLevelTargetNormal.SetGoalPanelsVisible(true, false);
                    break;

                case TypeTarget.RECIPE:
                    _popupLevelTargetNormal.SetGoalText(_localizationManager.GetLocalizateText(AppLocalisation.PrelevelNormalPopupGoalCollectJars));
                    _popupLevelTargetNormal.SetGoalPanelsVisible(true, false);
                    break;
            }
        }

        /// <summary>
        /// Panel flags follow the same split as before the level, but every type gets the same
        /// retry goal text.
        /// </summary>
        private void SetFailTargetNormalGoal(TypeTarget typeTarget)
        {
            switch (typeTarget)
            {
                case TypeTarget.HIGHT_SCORE:
                    _popupLevelTargetNormal.SetGoalPanelsVisible(false, true);
                    break;

                case TypeTarget.RECIPE:
                case TypeTarget.RECIPE_SPECIAL:
                case TypeTarget.CLEAR_FLOOR:
                    _popupLevelTargetNormal.SetGoalPanelsVisible(true, false);
                    break;
            }
            _popupLevelTargetNormal.SetGoalText(_localizationManager.GetLocalizateText(AppLocalisation.RetryLevelNormalPopupGoal));
        }

        /// <summary>
        /// All four types set the same panel flags on completion, which matches the score-only
        /// content that the goal setup methods build for a completed level.
        /// </summary>
        private void SetCompleteTargetNormalGoal(TypeTarget typeTarget)
        {
            switch (typeTarget)
            {
                case TypeTarget.HIGHT_SCORE:
                case TypeTarget.RECIPE:
                case TypeTarget.RECIPE_SPECIAL:
                case TypeTarget.CLEAR_FLOOR:
                    _popupLevelTargetNormal.SetGoalPanelsVisible(false, true);
                    break;
            }
            _popupLevelTargetNormal.SetGoalText(_localizationManager.GetLocalizateText(AppLocalisation.WinLevelNormalPopupScore));
        }

        /// <summary>
        /// Levels listed in the first list get Sophie, and those in the second get LORVOZA. Any other
        /// level, including 0 or levels above the lists, gets None.
        /// </summary>
        private NarrativeCharacterType GetNarrativeType(int currentLevelNumber)
        {
            // Both lists are rebuilt and scanned on every call, and the first list is checked
            // first. For example, level 12 returns Sophie, level 14 returns LORVOZA and level 91
            // returns None.
            NarrativeCharacterType narrativeCharacterType = NarrativeCharacterType.None;
            List<int> sophieEpisodeFirst = new List<int> { 1, 3, 7, 9, 12, 13, 17, 19, 24, 25, 30, 31, 34, 35, 39, 43, 48, 49, 53, 55, 57, 59, 60, 62, 65, 66, 67, 70, 74, 77, 78, 79, 87 };
            List<int> bigFatGreen = new List<int> { 2, 4, 5, 6, 8, 10, 11, 14, 15, 16, 18, 20, 21, 22, 23, 26, 27, 28, 29, 32, 33, 36, 37, 38, 40, 41, 42, 44, 45, 46, 47, 50, 51, 52, 54, 56, 58, 61, 63, 64, 68, 69, 71, 72, 73, 75, 76, 80, 81, 82, 83, 84, 85, 86, 88, 89, 90 };

            foreach (int i in sophieEpisodeFirst)
            {
                if (currentLevelNumber == i)
                {
                    narrativeCharacterType = NarrativeCharacterType.Sophie;
                    return narrativeCharacterType;
                }
            }

            foreach (int i in bigFatGreen)
            {
                if (currentLevelNumber == i)
                {
                    narrativeCharacterType = NarrativeCharacterType.LORVOZA;
                    return narrativeCharacterType;
                }
            }

            return narrativeCharacterType;
        }

        #endregion
    }
}
