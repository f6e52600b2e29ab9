/*
 * MonoBehaviour that runs SeedGeneratorJob.ThreadFunction on a background Thread, one seed at a
 * time. Update polls every frame. Once the thread is no longer alive, Update joins it, clears the
 * reference and reports index, the job's seedConfig and its statistics through callbackFinThread
 * on the main thread. actionNextThread starts the next seed while numberSeeds is above 1, and
 * otherwise raises callbackFinStackThread. setConfig must precede Run.
 */
using UnityEngine;
using m3core.v3.game.cmp;
using m3core.v3.impl;
using System;
using System.Collections.Generic;
using System.Threading;

namespace m3core.v3.game.thread
{
    public class StackThread : MonoBehaviour
    {
        // поток на который мы перегрузили работу
        private Thread thread;
        public SeedGeneratorJob jober;

        private int index;

        // стратегия 
        private SGConfigItem config;

        // колбэк срабатывает после генерирования одного сида для уровня
        public Action<int,
            SeedConfig, 
            List<GStatistic>> callbackFinThread;
        public Action callbackFinStackThread;

        void Awake()
        {
            this.jober = new SeedGeneratorJob();         
        }

        public void setConfig(SGConfigItem config, LevelConfig levelConfig)
        {
            // значит остановились - конец рассчета
            if (config == null)
            {
                if (callbackFinStackThread != null)
                {
                    callbackFinStackThread();
                }
                return;
            }
            // ***

            this.config = config;
            jober.setConfig(config, levelConfig);
        }

        public void Run()
        {            
            // Every thread runs the same jober, so results are read from its seedConfig and
            // seedGen after each thread ends; index restarts at 1 for a new series.
            this.thread = new Thread(jober.ThreadFunction);
            this.thread.Start();

            index = 1;
        }

        void Update()
        {
            // если умер поток
            if(thread != null && !thread.IsAlive)
            {
                // Setting thread to null after the join makes callbackFinThread fire once per
                // finished thread, because later frames fail the null check.
                thread.Join();
                thread = null;
                
                if(callbackFinThread != null)
                {
                    callbackFinThread(index, jober.seedConfig, jober.seedGen.statistics);
                }
            }
        }

        public void actionNextThread()
        {
            // значит остались сиды
            if (config.numberSeeds > 1)
            {
                index++;
                config.numberSeeds--;

                // Works like Run but keeps counting: with numberSeeds 2 after Run, one call here
                // gives index 2 and the next call raises callbackFinStackThread.
                this.thread = new Thread(jober.ThreadFunction);
                this.thread.Start();
            }
            else
            {
                // значит нет сидов которые генерировать
                if(callbackFinStackThread != null)
                {
                    callbackFinStackThread();
                }
            }
        }

        void OnDestroy()
        {
            if (thread != null && !thread.IsAlive)
            {
                thread.Join();
                thread = null;
            }
        }
    }
}
