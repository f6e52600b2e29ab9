/*
 * MonoBehaviour that generates a series of seeds one after another as Unity coroutines. setConfig
 * resets the counter, fills in a missing palette and configures the SeedGeneratorCoroutine. Run
 * prepares the generator and starts its coroutine, which calls actionFinCoroutine when one seed is
 * finished. The next seed starts only when tryRunNextCoroutine is called; it decrements
 * numberSeeds and runs again, or raises callbackFinStackCoroutine once no seeds remain.
 */
using UnityEngine;
using m3core.v3.game.cmp;
using m3core.v3.impl;
using System;
using System.Collections.Generic;

namespace m3core.v3.game.thread
{
    public class StackCoroutine : MonoBehaviour
    {
        private int index;

        // стратегия 
        private SGConfigItem config;

        private SeedGeneratorCoroutine jober;

        // колбэк срабатывает после генерирования одного сида для уровня
        public Action<int,
            SeedConfig,
            List<GStatistic>> callbackFinCoroutine;

        public Action callbackFinStackCoroutine;
        public Coroutine currentCoroutine;

        void Awake()
        {
            // index counts seeds from 1 and is passed along with each result.
            index = 1;
            jober = new SeedGeneratorCoroutine();
        }

        public void setConfig(SGConfigItem config, LevelConfig levelConfig, bool isCreate = false)
        {
            this.index = 1;
            if(levelConfig.paletteConfig == null)
            {
                levelConfig.createPaletteConfig();
            }

            // A null strategy means there is nothing to generate, so the finish listener is told
            // at once and the generator stays unconfigured.
            if (config == null)
            {
                if(callbackFinStackCoroutine != null)
                {
                    callbackFinStackCoroutine();
                }
                return;
            }

            this.config = config;
            jober.seedGenerator.createChainStates = isCreate;
            jober.setConfig(config, levelConfig);
        }

        public void Run()
        {
            jober.settingGenerator();
            currentCoroutine = StartCoroutine(jober.seedGenerator.startCoroutineGenerator(actionFinCoroutine));
        }

        public void tryRunNextCoroutine()
        {
            // значит остались сиды
            if (config.numberSeeds > 1)
            {
                // Example: with numberSeeds 3 the first Run gives index 1, the next two calls give
                // indexes 2 and 3 while numberSeeds drops to 1, and the third call raises
                // callbackFinStackCoroutine.
                index++;
                config.numberSeeds--;

                Run();
            }
            else
            {
                // значит нет сидов которые генерировать
                if(callbackFinStackCoroutine != null)
                {
                    callbackFinStackCoroutine();
                }
            }
        }

        // ***

        // событие срабатывает после 1 итерации генерации сида
        private void actionFinCoroutine()
        {
            if(callbackFinCoroutine != null)
            {
                callbackFinCoroutine(index, jober.seedConfig, jober.seedGenerator.statistics);
            }
        }

        // ***
    }
}
