/*
 * Persists the game's local state in a SQLite database through SQLDataService: player data,
 * achievement progress, bundle info, per-level best scores, level configs, star targets, seeds,
 * seed complexity, karma changes and game histories. Initialize must run before anything else,
 * since it builds the SQLEncode cipher from Key and creates the tables; Release drops the data
 * service, and only SetProgressByAchievement checks for that before use. Player, progress and
 * bundle rows are read under key 0 and pass through Encode before writing and Decode after
 * reading, while level, target, seed and score rows are stored as plain values and JSON. Several
 * writes are upserts: an Update that changes zero rows is followed by an Insert.
 */
using Modules.App.Domain;
using m3core.v3.game;
using Modules.App.Services.Network;
using Modules.App.Services.Network.Response;
using Modules.App.Services.SQLite.Wrap;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Modules.App.Services.SQLite
{
    public class SQLGameService
    {
        /// <summary>
        /// Database file names handed to SQLDataService; the parameterless Initialize opens the
        /// first, and the other can be passed to Initialize(String).
        /// </summary>
        public const string PROD_DB_URL_CONNECTION = "data.sqlite";
        public const string WORK_DB_URL_CONNECTION = "dev_data.sqlite";

        private SQLDataService _sqService;
        private SQLEncode _sqlEncode;

        /// <summary>
        /// Key bytes passed to SQLEncode, which encodes and decodes the player, progress and bundle
        /// blobs.
        /// </summary>
        private readonly Byte[] Key = Encoding.ASCII.GetBytes("ENCRYPTION_KEY_PLACEHOLDER");

        public SQLGameService()
        {
        }

        public void Initialize()
        {
            Initialize(PROD_DB_URL_CONNECTION);
        }

        /// <summary>
        /// Creates the cipher and the data service for the given file, then calls CreateTable for
        /// every wrapper type; every other method depends on this having run.
        /// </summary>
        public void Initialize(String nameData)
        {
            _sqlEncode = new SQLEncode(Key);
            _sqService = new SQLDataService(nameData);

            _sqService.CreateTable<SqSeed>();
            _sqService.CreateTable<SqLevel>();
            _sqService.CreateTable<SqKarma>();
            _sqService.CreateTable<SqPlayer>();
            _sqService.CreateTable<SqProgress>();
            _sqService.CreateTable<SqBundles>();
            _sqService.CreateTable<SqTarget>();
            _sqService.CreateTable<SqLevelProgress>();
            _sqService.CreateTable<SqComplexity>();
            _sqService.CreateTable<SqGameHistory>();
        }

        public void Release()
        {
            _sqService = null;
        }

        /// <summary>
        /// Appends one row per call; the auto-increment id keeps earlier histories.
        /// </summary>
        public void SaveGameHistory(GameHistory history)
        {
            SqGameHistory sqHistory = new SqGameHistory(history);
            _sqService.Insert(sqHistory);
        }

        /// <summary>
        /// SetPlayer and UpdatePlayer write the player under id 0, so that is the only key read
        /// here; returns null when no row exists or its blob cannot be decoded, otherwise a new
        /// decoded copy.
        /// </summary>
        public SqPlayer GetPlayer()
        {
            SqPlayer sqPlayer = _sqService.Find<SqPlayer>(0);
            if ( sqPlayer == null )
            {
                return null;
            }
            return sqPlayer.Decode( _sqlEncode );
        }

        /// <summary>
        /// Reads the single achievement-progress row under key 0; null when absent or undecodable.
        /// </summary>
        public SqProgress GetProgressByAchievement()
        {
            SqProgress progress = _sqService.Find<SqProgress>( 0 );

            if( progress == null )
            {
                return null;
            }

            return progress.Decode( _sqlEncode );
        }

        /// <summary>
        /// Same read-and-decode as the player row, again under key 0.
        /// </summary>
        public SqBundles GetBundleAssets()
        {
            SqBundles bundles = _sqService.Find<SqBundles>( 0 );

            if ( bundles == null )
            {
                return null;
            }

            return bundles.Decode( _sqlEncode );
        }

        /// <summary>
        /// Encodes into data, then upserts: Update returns the number of changed rows, so 0 means
        /// no row with this id yet and an Insert follows. The id is whatever the caller set, while
        /// GetBundleAssets reads only key 0.
        /// </summary>
        public void SetBundleAssets( SqBundles sqBundle )
        {
            sqBundle.Encode( _sqlEncode );

            if ( _sqService.Update( sqBundle ) == 0 )
            {
                _sqService.Insert( sqBundle );
            }
        }

        /// <summary>
        /// Same encode-then-upsert as SetBundleAssets, but returns without doing anything after
        /// Release.
        /// </summary>
        public void SetProgressByAchievement(SqProgress progress)
        {
            if (_sqService == null) return;
            progress.Encode(_sqlEncode);
            if (_sqService.Update(progress) == 0)
            {
                _sqService.Insert(progress); 
            }
        }

        /// <summary>
        /// Deletes the level's score row and returns the count that SQLDataService.Delete reports.
        /// </summary>
        public int DeleteProgree( int numberLevel )
        {
            return _sqService.Delete<SqLevelProgress>( numberLevel );
        }

        /// <summary>
        /// args must hold at least five values in this order: level id, score, then the one-, two-
        /// and three-star thresholds. A stored row is rewritten only when the new score is strictly
        /// higher, and the thresholds are replaced along with it; for example, a stored 1200 and a
        /// new 900 leave the row untouched. Without a stored row, a new one is inserted. Either way
        /// the row as it now stands is returned.
        /// </summary>
        public SqLevelProgress SetLevelProgress(params int[] args )
        {
            SqLevelProgress progress = _sqService.Find<SqLevelProgress>( args[0] );

            if ( progress != null )
            {
                if ( progress.hightScore < args[1] )
                {
                    progress.hightScore = args[1];
                    progress.scoreForOneStar = args[2];
                    progress.scoreForTwoStar = args[3];
                    progress.scoreForThreeStar = args[4];

                    _sqService.Update( progress );
                }
                return progress;
            }

            progress = new SqLevelProgress();

            progress.levelId = args[0];
            progress.hightScore = args[1];
            progress.scoreForOneStar = args[2];
            progress.scoreForTwoStar = args[3];
            progress.scoreForThreeStar = args[4];
            

            _sqService.Insert( progress );
            return progress;
        }

        public SqLevelProgress GetLevelProgress(int numberLevel )
        {
            SqLevelProgress progress = _sqService.Find<SqLevelProgress>(numberLevel);
            return progress;
        }

        public void RemoveLevelProgress( int numberLevel )
        {
            _sqService.Delete<SqLevelProgress>( numberLevel );
        }

        /// <summary>
        /// Returns null for a null or empty list; otherwise an array in the same order, with null
        /// entries for levels that have no saved score.
        /// </summary>
        public SqLevelProgress[] GetLevelsProgress( int[] numbersLevels )
        {
            if( numbersLevels == null || numbersLevels.Length == 0 )
            {
                return null;
            }

            var progress = new SqLevelProgress[numbersLevels.Length];

            for( int i = 0; i < numbersLevels.Length; i++ )
            {
                progress[i] = GetLevelProgress( numbersLevels[i] );
            }

            return progress;
        }

        /// <summary>
        /// Every saved score row, in whatever order SQLDataService yields them.
        /// </summary>
        public List<SqLevelProgress> GetLevelsProgress()
        {
            var progress = _sqService.GetFromTable<SqLevelProgress>().ToList();
            
            return progress;
        }

        /// <summary>
        /// Builds the id-0 player row from the domain Player and inserts it. Unlike
        /// UpdatePlayer(Player), it does not copy isFreeCoinsShowed, so that field is stored as
        /// false.
        /// </summary>
        public void SetPlayer(Player player)
        {
            SqPlayer sqPlayer = new SqPlayer();

            sqPlayer.id = 0;
            sqPlayer.coins = player.AmountCoins;
            sqPlayer.lives = player.AmountLives;
            sqPlayer.phizzwizard = player.AmountPhizzwizards;
            sqPlayer.powerUpNet = player.AmountPowerupNet;
            sqPlayer.powerUpDreamTrumpet = player.AmountPowerupDreamTrumpet;
            sqPlayer.powerUpSnozzcumber = player.AmountPowerupSnozzcumber;
            sqPlayer.powerUpFrobscottle = player.AmountPowerupFrobscottle;
            sqPlayer.powerUpCase = player.AmountPowerupCase;
            sqPlayer.lastCompleteLevel = player.LastCompleteLevel;
            sqPlayer.lastUnlockLevel = player.LastUnlockLevel;
            sqPlayer.timeToFullLifes = player.TimeToFullRefillLives;
            sqPlayer.timeToUnlockLocation = player.TimeToOpenNewLocation;
            sqPlayer.timeToNextRating = player.TimeToNextRating;
            sqPlayer.hasHookLife = player.HasHookLife;
            sqPlayer.isRated = player.IsRated;

            sqPlayer.Encode(_sqlEncode);

            _sqService.Insert(sqPlayer);
        }

        /// <summary>
        /// Same mapping as SetPlayer plus isFreeCoinsShowed; it checks for an existing id-0 row to
        /// choose between Update and Insert, so it also works on an empty table.
        /// </summary>
        public void UpdatePlayer( Player player )
        {
            SqPlayer sqPlayer = new SqPlayer();

            sqPlayer.id = 0;
            sqPlayer.coins = player.AmountCoins;
            sqPlayer.lives = player.AmountLives;
            sqPlayer.phizzwizard = player.AmountPhizzwizards;
            sqPlayer.powerUpNet = player.AmountPowerupNet;
            sqPlayer.powerUpDreamTrumpet = player.AmountPowerupDreamTrumpet;
            sqPlayer.powerUpSnozzcumber = player.AmountPowerupSnozzcumber;
            sqPlayer.powerUpFrobscottle = player.AmountPowerupFrobscottle;
            sqPlayer.powerUpCase = player.AmountPowerupCase;
            sqPlayer.lastCompleteLevel = player.LastCompleteLevel;
            sqPlayer.lastUnlockLevel = player.LastUnlockLevel;
            sqPlayer.timeToFullLifes = player.TimeToFullRefillLives;
            sqPlayer.timeToUnlockLocation = player.TimeToOpenNewLocation;
            sqPlayer.timeToNextRating = player.TimeToNextRating;
            sqPlayer.hasHookLife = player.HasHookLife;
            sqPlayer.isRated = player.IsRated;
            sqPlayer.isFreeCoinsShowed = player.IsFreeCoinsShowed;

            sqPlayer.Encode( _sqlEncode );

            if ( _sqService.Find<SqPlayer>( 0)  != null )
            {
                _sqService.Update( sqPlayer );
            }
            else
            {
                _sqService.Insert( sqPlayer );
            }
        }

        /// <summary>
        /// Writes a caller-built row under its own id, while the existence check and GetPlayer look
        /// only at id 0.
        /// </summary>
        public void UpdatePlayer(SqPlayer sqPlayer)
        {
            sqPlayer.Encode(_sqlEncode);
             
            if (_sqService.Find<SqPlayer>(0) != null)
            {
                _sqService.Update(sqPlayer);
            }
            else
            {
                _sqService.Insert(sqPlayer);
            }
        }

        /// <summary>
        /// Raw stored target row, or null when the level has none.
        /// </summary>
        public SqTarget GetSqTarget( int numberLevel )
        {
            SqTarget target = _sqService.Find<SqTarget>( numberLevel );

            return target;
        }

        /// <summary>
        /// Prefers a target saved through SaveTarget and falls back to the copy bundled in
        /// resources when the level has no row.
        /// </summary>
        public global::m3core.v3.impl.Target GetTarget( int numberLevel )
        {
            SqTarget target = _sqService.Find<SqTarget>( numberLevel );

            if( target != null )
            {
                return target.GetTarget();
            }

            return global::m3core.v3.game.LoaderLevelDataFromResource.LoadTarget( numberLevel );
        }

        /// <summary>
        /// Loads the level from bundled resources, not from the database. On success it copies the
        /// level's colorChange flag into the static PaletteConfig.isChangeColor, so that global
        /// setting follows the last level loaded here.
        /// </summary>
        public global::m3core.v3.impl.LevelConfig GetLevel(int numberLevel, int numberSeed)
        {
            global::m3core.v3.impl.LevelConfig levelConfig = null;

            if (levelConfig == null)
            {
                levelConfig = global::m3core.v3.game.LoaderLevelDataFromResource.LoadLevel(numberLevel, numberSeed);
            }


            if (levelConfig != null)
            {
                global::m3core.v3.cmp.PaletteConfig.isChangeColor = levelConfig.colorChange;
            }
            return levelConfig;
        }

        /// <summary>
        /// Upserts the level keyed by its numberLevel, then saves its target under the same key, so
        /// GetTarget returns that target afterwards.
        /// </summary>
        public void SaveLevel( global::m3core.v3.impl.LevelConfig levelConfig )
        {
            SqLevel sqLevel = new SqLevel( levelConfig );

            if ( _sqService.Update( sqLevel ) == 0 )
            {
                _sqService.Insert( sqLevel );
            }

            SaveTarget( sqLevel.levelId, levelConfig.levelTarget );
        }

        /// <summary>
        /// The target needs at least three stars, since SqTarget reads the first three thresholds.
        /// </summary>
        public void SaveTarget( int levelId, global::m3core.v3.impl.Target target )
        {
            SqTarget sqTargtet = new SqTarget( levelId, target );

            if ( _sqService.Update( sqTargtet ) == 0 )
            {
                _sqService.Insert( sqTargtet );
            }
        }

        /// <summary>
        /// Null or empty input deletes the level's complexity row. Otherwise the row key comes from
        /// level_id of the first response entry, not from the levelId argument.
        /// </summary>
        public void SaveComplexity( int levelId, ResponseLevelComplexity[] complexity )
        {
            if(complexity == null || complexity.Length == 0 )
            {
                _sqService.Delete<SqComplexity>( levelId );
                return;
            }

            SqComplexity sqComplexity = new SqComplexity( complexity );

            if ( _sqService.Update( sqComplexity ) == 0 )
            {
                _sqService.Insert( sqComplexity );
            }
        }

        /// <summary>
        /// Replaces the level's seeds: it deletes every stored seed with this levelId, then inserts
        /// one row per container in list order, and an empty list just clears them. Seed rows are
        /// keyed by the seed config id, so ids must differ across all levels.
        /// </summary>
        public void SaveSeeds( int numberLevel, List<SeedContainer> seeds )
        {
            foreach ( var one in _sqService.GetFromTable<SqSeed>( (x) => x.levelId == numberLevel ) )
            {
                _sqService.Delete<SqSeed>( one.id );
            }

            if ( seeds.Count > 0 )
            {
                var array = new SqSeed[seeds.Count];

                for ( int i = 0; i < seeds.Count; i++ )
                {
                    array[i] = new SqSeed( numberLevel, seeds[i].getSeed() );
                }

                _sqService.InsertAll( array );
            }
        }

        /// <summary>
        /// Array overload with the same replace-all behaviour.
        /// </summary>
        public void SaveSeeds( int numberLevel, SeedContainer[] seeds )
        {
            foreach(var one in _sqService.GetFromTable<SqSeed>(( x ) => x.levelId == numberLevel ) )
            {
                _sqService.Delete<SqSeed>( one.id );
            }

            if ( seeds.Length > 0 )
            {
                var array = new SqSeed[seeds.Length];

                for( int i = 0; i < seeds.Length; i++ )
                {
                    array[i] = new SqSeed( numberLevel, seeds[i].getSeed() );
                }

                _sqService.InsertAll( array );
            }
        }

        /// <summary>
        /// Adds a new karma row for every change; nothing is merged or overwritten.
        /// </summary>
        public void ChangeKarmaForSeed( int seedId, CarmaTypeChange typeChange )
        {
            SqKarma sqKarma = new SqKarma( seedId, typeChange );

            _sqService.Insert( sqKarma );
        }

        /// <summary>
        /// Rebuilds a level from the database. It returns null when no level row exists, and the
        /// stored config unchanged when the level has no seeds. Without a complexity row the seed
        /// is picked by position. With one, numberSeed selects a seed type and a random stored seed
        /// of that type replaces seedConfig; for example, types [1,2,1] and numberSeed 5 give type
        /// 2. If no seed has that type, the config keeps its own seedConfig.
        /// </summary>
        private global::m3core.v3.impl.LevelConfig LoadLevelFromDB(int numberLevel, int numberSeed)
        {
            SqLevel sqLevel = _sqService.Find<SqLevel>( numberLevel );

            if( sqLevel == null )
            {
                return null;
            }
            global::m3core.v3.impl.LevelConfig config = sqLevel.deserialize();


            var table = _sqService.GetFromTable<SqSeed>( x => x.levelId == numberLevel );
            var countSeed = table.Count();
            if( countSeed == 0 )
            {
                return config;
            }


            var complexity = _sqService.Find<SqComplexity>( numberLevel );
            
            if( complexity == null )
            {
                // Wraps the seed number into 1..count, e.g. with 3 seeds 4 gives 1, 2 gives 2 and
                // 3 gives 3.
                numberSeed = numberSeed % countSeed;
                if( numberSeed == 0 )
                {
                    numberSeed = countSeed;
                }
                config.seedConfig = table.ElementAt( numberSeed - 1).deserialize();
                return config;
            }

            var type = complexity.GetTypeSeed( numberSeed );


            var list = new List<SqSeed>();
            var allSeeds = table.ToList();

            for( int i = 0; i < allSeeds.Count; i++ )
            {
                var seed = allSeeds[i];

                if( seed.type == type )
                {
                    list.Add( seed );
                }
            }

            if( list.Count > 0 )
            {
                // A new Random is made on each call, so repeated loads can pick different seeds of
                // the same type.
                var random = new System.Random();
                config.seedConfig = list[random.Next( 0, list.Count )].deserialize();
            }

            return config;
        }

        /// <summary>
        /// Same delete as DeleteProgree and RemoveLevelProgress, without returning a count.
        /// </summary>
        public void DeleteProgress(int numberLevel)
        {
            _sqService.Delete<SqLevelProgress>(numberLevel);
        }
    }
}
