/*
 * Summarizes an array of SGStatisticTree runs into a seed type. grabResult builds one text row of
 * progress values per tree, groups the trees by typeTree and derives the counts and the chosen
 * type. It writes that type into both typeSeed and the given SeedConfig. The rows back
 * convertGraphicsToCSVString and ToString, so grabResult must run before either; ToStringSimple
 * prints only the counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using m3core.v3.type;

namespace m3core.v3.game.cmp
{
    public class SGResult
    {
        public m3core.v3.type.TypeSid typeSeed;
        public int numberRuns = 0;

        public int numberA = 0;
        public int numberB = 0;
        public int numberC = 0;
        public List<string> graphics;

        public SGResult() { }

        public void grabResult(SGConfigItem config, SGStatisticTree[] statistics, m3core.v3.impl.SeedConfig seed)
        {
            graphics = new System.Collections.Generic.List<string>();
            List<SGStatisticTree> all = new List<SGStatisticTree>();
            List<SGStatisticTree> second = new List<SGStatisticTree>();
            List<SGStatisticTree> third = new List<SGStatisticTree>();
            int index = 0;
            int depth = 0;

            // Scanning stops at the first null entry, so any trees after it are ignored. depth
            // always equals index, which keeps the row written by addedDynamic at the index just
            // appended.
            for(; index < statistics.Length; index++)
            {
                
                if (statistics[index] == null) break;

                addedDynamic(depth, graphics, statistics[index]);
                // A tree whose type is not A, B or C still produces a row but is not counted.
                switch (statistics[index].typeTree)
                {
                    case TypeSid.A:
                        all.Add(statistics[index]);
                        break;
                    case TypeSid.B:
                        second.Add(statistics[index]);
                        break;
                    case TypeSid.C:
                        third.Add(statistics[index]);
                        break;
                }
                depth++;
            }
            
            numberA = all.Count;
            numberB = second.Count;
            numberC = third.Count;

            numberRuns = numberA + numberB + numberC;

            // Ties favour the later type. With the extra step, A=2, B=2, C=1 gives B; A=1, B=3,
            // C=3 gives C; and A=5, B=1, C=5 gives C. Without it B is never compared, so A=4, C=3
            // stays A.
            TypeSid tType = TypeSid.A;
            if (config.hasExtraStep)
            {
                if (all.Count <= second.Count)
                {
                    tType = TypeSid.B;
                    if (second.Count <= third.Count)
                        tType = TypeSid.C;
                }
                else
                if (all.Count <= third.Count)
                    tType = TypeSid.C;
            }
            else
            {
                if (all.Count <= third.Count)
                    tType = TypeSid.C;
            }    

            typeSeed = tType;
            seed.typeSID = tType;
        }

        /// <summary>
        /// Every row ends with a newline, including the last. Calling this before grabResult throws
        /// a NullReferenceException because graphics is still null.
        /// </summary>
        public string convertGraphicsToCSVString()
        {
            string res = string.Empty;

            for(int i=0; i < graphics.Count; i++)
            {
                res += graphics[i] + "\n";
            }

            return res;
        }

        /// <summary>
        /// Appends an empty row, then extends row idx with each item's progress at three decimals
        /// plus a comma, so progress 0.5 and 0.75 give "0.500,0.750,". idx must be the index of the
        /// row just added.
        /// </summary>
        private void addedDynamic( int idx, System.Collections.Generic.List<string> array, SGStatisticTree statistic)
        {
            array.Add(string.Empty);

            for ( var i=0; i < statistic.dynamic.Count; i ++)
            {
                var data = statistic.dynamic[i].progress;
                array[idx] += data.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture) + ",";
            }
        }

        /// <summary>
        /// Returns the arithmetic mean. An empty array gives 0/0, which is NaN for float.
        /// </summary>
        private float getAvrg(float[] arr)
        {
            float res = 0;
            foreach (float e in arr)
            {
                res += e;
            }

            return res / arr.Length;
        }

        public string ToStringSimple()
        {
            string result = "TypeSeed = " + typeSeed + "\n";
            result += "Number Runs = " + numberRuns + "\n";
            result += "----\n";
            result += "Number A = " + numberA + "\n";
            result += "Number B = " + numberB + "\n";
            result += "Number C = " + numberC + "\n";
            result += "----\n";

            return result;

        }

        public override string ToString()
        {
            string result = "TypeSeed = " + typeSeed + "\n";
            result += "Number Runs = " + numberRuns + "\n";
            result += "----\n";
            result += "Number A = " + numberA + "\n";
            result += "Number B = " + numberB + "\n";
            result += "Number C = " + numberC + "\n";
            result += "----\n";

            for (int i = 0; i < graphics.Count; i++)
            {
                result += graphics[i] + "\n";
            }

            return result;
        }
    }
}
