/*
 * Prepares a seed-generation run that is driven as a coroutine. The constructor builds a SeedGen
 * from the configuration path and takes a field generator from its configurator. setConfig stores
 * the SGConfigItem and LevelConfig and has SeedGen build its bot strategy. settingGenerator then
 * generates a primary field on a clone of the level, captures the resulting seedConfig and loads
 * that clone into SeedGen. setConfig must run before settingGenerator, which reads both stored
 * configs.
 */
using UnityEngine;
using m3core.v3.game.cmp;
using m3core.v3.impl;
using m3core.v3.type;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.service;

namespace m3core.v3.game.thread
{
    public class SeedGeneratorCoroutine
    {
        public SeedGen seedGenerator;

        private ServiceGeneratePrimaryField sGenerator;
        private SGConfigItem config;
        private LevelConfig levelConfig;
        // ***

        public SeedConfig seedConfig;

        public SeedGeneratorCoroutine()
        {
            seedGenerator = new SeedGen();
            seedGenerator.confiurationCore("GameData/configPath");
            sGenerator = seedGenerator.configurator.createFieldGenerator();
        }

        public void setConfig(SGConfigItem config, LevelConfig levelConfig)
        { 
            this.config = config;
            this.levelConfig = levelConfig;
            seedGenerator.sgConfig = config;
            seedGenerator.createStategyOfBot();
        }

        public void settingGenerator()
        {
            // Every call starts from a fresh clone() of the stored levelConfig, so
            // settingGenerator can be repeated once for each seed.
            LevelConfig levelClone = levelConfig.clone();
            levelClone.seedConfig.balancing = config.balance;
      
            sGenerator.generateSIDPrimaryField(levelClone);
            string seedData = levelClone.seedConfig.serializeSIDConfig();
            this.seedConfig = SeedConfig.deserializeSIDConfig(seedData);

            seedGenerator.loadLevelConfig(levelClone, config.limitation);
        }
    }
}
