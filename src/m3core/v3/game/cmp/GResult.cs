/*
 * Tallies a batch of per-run statistics into a seed classification. The constructor turns each
 * GStatistic's dynamic series into one comma-separated text row and counts runs per TypeSid. It
 * then picks a type by comparing those counts and writes it back into the given SeedConfig. The
 * rows kept in graphic feed both convertGraphicsToCSVString and ToString, and GStatistic is the
 * plain input record.
 */
using System.Collections.Generic;
using UnityEngine;

namespace m3core.v3.game.cmp
{
    public class GResult
    {
        public m3core.v3.type.TypeSid type;
        public int numberRuns = 0;

        public int numberA = 0;
        public int numberB = 0;
        public int numberC = 0;
        public System.Collections.Generic.List<string> graphic;

        /// <summary>
        /// A statistic whose type is not A, B or C still adds a row to graphic but no count, so
        /// numberRuns can be smaller than statistics.Count.
        /// </summary>
        public GResult(SGConfigItem config, m3core.v3.impl.SeedConfig seedConfig, System.Collections.Generic.List<GStatistic> statistics)
        {
            graphic = new System.Collections.Generic.List<string>();
            for(int i=0; i< statistics.Count; i++)
            {
                addedDynamic(statistics[i], graphic);
                switch(statistics[i].type)
                {
                    case m3core.v3.type.TypeSid.A: numberA++; break;
                    case m3core.v3.type.TypeSid.B: numberB++; break;
                    case m3core.v3.type.TypeSid.C: numberC++; break;
                }
            }

            // Ties go to the later type. With the extra step, A=3, B=5, C=5 moves to B and then to
            // C, while A=4, B=2, C=1 stays A. Without it B is never compared, so A=2, C=2 gives C.
            type = m3core.v3.type.TypeSid.A;
            if( config.hasExtraStep)
            {
                if (numberA <= numberB)
                {
                    type = m3core.v3.type.TypeSid.B;
                    if (numberB <= numberC)
                        type = m3core.v3.type.TypeSid.C;
                }
                else
                if (numberA <= numberC)
                    type = m3core.v3.type.TypeSid.C;
            }
            else
            {
                if (numberA <= numberC)
                    type = m3core.v3.type.TypeSid.C;
            }

            numberRuns = numberA + numberB + numberC;
            seedConfig.typeSID = type;
    }

        /// <summary>
        /// Each value is written with three decimals in invariant culture plus a trailing comma, so
        /// [0.5, 1.25] becomes "0.500,1.250,". An empty series still adds an empty row, which keeps
        /// exactly one row per statistic.
        /// </summary>
        private void addedDynamic(GStatistic statistic, System.Collections.Generic.List<string> array)
        {
            var data = string.Empty;
            for (var i = 0; i < statistic.dynamic.Count; i++)
            {
                data += statistic.dynamic[i].ToString("0.000", System.Globalization.CultureInfo.InvariantCulture) + ",";
            }
            array.Add(data);
        }

        public string convertGraphicsToCSVString()
        {
            string res = string.Empty;

            for (int i = 0; i < graphic.Count; i++)
            {
                res += graphic[i] + "\n";
            }

            return res;
        }

        public override string ToString()
        {
            string result = "GResult TypeSeed = " + type + "\n";
            result += "Number Runs = " + numberRuns + "\n";
            result += "----\n";
            result += "Number A = " + numberA + "\n";
            result += "Number B = " + numberB + "\n";
            result += "Number C = " + numberC + "\n";
            result += "----\n";

            for (int i = 0; i < graphic.Count; i++)
            {
                result += graphic[i] + "\n";
            }

            return result;
        }
    }
    public class GStatistic
    {
        public m3core.v3.type.TypeSid type;
        public System.Collections.Generic.List<float> dynamic;

        public GStatistic() { }
    }
}
