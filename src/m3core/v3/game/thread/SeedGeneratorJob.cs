/*
 * Runs one seed-generation pass as the body of a worker thread. The constructor builds a SeedGen
 * and a field generator. setConfig stores the strategy and level and has SeedGen build its bot
 * strategy. ThreadFunction then clones the level, applies the strategy's balance, generates the
 * primary field, captures seedConfig, loads the clone into SeedGen and finally runs the stream
 * generator. setConfig must be called before the thread starts, because ThreadFunction reads
 * levelConfig and config.
 */
using UnityEngine;
using m3core.v3.game.cmp;
using m3core.v3.impl;
using m3core.v3.cmp;
using m3core.v3.service;

namespace m3core.v3.game.thread
{
    public class SeedGeneratorJob
    {
        public SeedGen seedGen;
       
        private ServiceGeneratePrimaryField sGenerator;
        private LevelConfig levelConfig;
        private SGConfigItem config;

        public SeedConfig seedConfig;

        public SeedGeneratorJob()
        {
            seedGen = new SeedGen();
            seedGen.confiurationCore("GameData/configPath");
            sGenerator = seedGen.configurator.createFieldGenerator();
        }

        public void setConfig(SGConfigItem config, LevelConfig levelConfig)
        {
            this.levelConfig = levelConfig;
            this.config = config;
            seedGen.sgConfig = config;
            seedGen.createStategyOfBot();
        }

        // функция потока
        public void ThreadFunction()
        {
            LevelConfig levelClone = levelConfig.clone();
            levelClone.seedConfig.balancing = config.balance;

            sGenerator.generateSIDPrimaryField(levelClone);
            string seedData = levelClone.seedConfig.serializeSIDConfig();
            this.seedConfig = SeedConfig.deserializeSIDConfig(seedData);

            seedGen.loadLevelConfig(levelClone, config.limitation);
            // Generation runs synchronously here; when it returns the thread ends, and StackThread
            // detects that through IsAlive.
            seedGen.startStreamGenerator();
        }       
    }
}
