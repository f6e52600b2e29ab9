/*
 * Starts the rules engine's test scenes through Boot.Start with engine exceptions rethrown, then
 * checks what they leave behind. The constructor makes a fresh temporary folder the working
 * directory, so the config generator's text files land there and are compared with the copies
 * under the test output's Resources folder. Dispose turns rethrowing off, restores the old
 * directory and deletes the folder. The probe theory reads a scene component's logic field by
 * reflection and checks that every shown cell holds an element.
 */
using System;
using System.IO;
using System.Reflection;
using Host;
using m3core.v3.api;
using m3core.v3.game;
using m3core.v3.test;
using m3core.v3.type;
using UnityEngine;
using Xunit;

namespace Game.Tests.Tools
{
    // The rules engine's test scenes, started as the host starts them.
    public class CoreTestScenesTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, so generated files from one test never meet
        /// another's.
        /// </summary>
        readonly string _dir = Directory.CreateTempSubdirectory("rules").FullName;
        readonly string _cwd = Directory.GetCurrentDirectory();

        public CoreTestScenesTests() => Directory.SetCurrentDirectory(_dir);

        public void Dispose()
        {
            Engine.ThrowOnException = false;
            Directory.SetCurrentDirectory(_cwd);
            // Recursive, since the folder still holds the generated rule files.
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Both sides of each comparison are trimmed, so a trailing newline alone never fails a
        /// check.
        /// </summary>
        static string Shipped(string path) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt")).Trim();

        // TestGameCore's generators write the rule files the game ships.
        [Fact]
        public void ConfigGeneratorsWriteTheRuleFilesTheGameShips()
        {
            Engine.ThrowOnException = true;
            Boot.Start("RuleConfigs");
            // The condition is never met, so RunUntil spends all 10 frames and returns false; by
            // then the scene must have asked to quit.
            Assert.False(Engine.RunUntil(() => false, 10));
            Assert.True(Engine.QuitRequested);

            Assert.Equal(Shipped("GameData/configPath"), File.ReadAllText("configPath.txt").Trim());
            foreach (var name in new[] { "configMatchShape", "configMatchStep", "configBooster", "configElement", "configConnector" })
                Assert.Equal(Shipped("GameData/core/" + name), File.ReadAllText(name + ".txt").Trim());
        }

        /// <summary>
        /// Reads an instance field of any visibility; a wrong name makes GetField return null and
        /// GetValue then throws.
        /// </summary>
        static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);

        // Each probe loads its level, plays its move through the cascade and leaves a full board.
        [Theory]
        [InlineData(typeof(TestServiceDeleteMatches), "logic")]
        [InlineData(typeof(TestServiceIntellij), "logic")]
        [InlineData(typeof(TestServiceIntellijColors), "logic")]
        [InlineData(typeof(TestGameCore), "<logic>k__BackingField")]
        public void ServiceProbeRunsOnItsLevel(Type scene, string logicField)
        {
            Engine.ThrowOnException = true;
            // Two frames let the scene load its level and play its move before the board is read.
            Boot.Start(scene.Name);
            Engine.RunFrames(2);

            IField field = Field<CoreLogic>(UnityEngine.Object.FindObjectOfType(scene), logicField).field;
            // Null tiles and HIDE tiles may stay empty; every other cell must hold an element once
            // the cascade settles.
            for (int i = 0; i < field.size.i; i++)
                for (int j = 0; j < field.size.j; j++)
                    if (field.tiles[i, j] != null && field.tiles[i, j].typeTile != TypeTile.HIDE)
                        Assert.NotNull(field.boxes[i, j].element);
            // The bomb pair the delete-matches probe swaps has gone off and scored.
            if (scene == typeof(TestServiceDeleteMatches))
                Assert.True(Field<m3core.v3.impl.Target>(UnityEngine.Object.FindObjectOfType(scene), "target").userScore.collected > 0);
        }
    }
}
