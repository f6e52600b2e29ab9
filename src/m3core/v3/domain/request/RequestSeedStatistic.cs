/*
 * Builds seed run statistics for a request, either from a GResult or SGResult object or by parsing
 * a text report. Both object overloads copy the run count and three outcome counts, and turn the
 * result's graphics into CSV text. None of the three converters set the accuracy counts, so those
 * stay 0.
 */
using m3core.v3.game.cmp;

namespace m3core.v3.domain.request {
    public class RequestSeedStatistic {

        public int seed_id { get; set; }
        public int run_count { get; set; }
        public int win_count { get; set; }
        public int win_count_extra { get; set; }
        public int lose_count { get; set; }
        public int win_accuracy_count { get; set; }
        public int win_count_extra_accuracy { get; set; }
        public int lose_accuracy_count { get; set; }
        public string seed_dynamic { get; set; }


        public static RequestSeedStatistic convertToRequestObject(GResult result) {
            RequestSeedStatistic value = new RequestSeedStatistic();
            value.run_count = result.numberRuns;
            value.win_count = result.numberA;
            value.win_count_extra = result.numberB;
            value.lose_count = result.numberC;
            value.seed_dynamic = result.convertGraphicsToCSVString();
            return value;
        }

        /// <summary>
        /// Same field-for-field mapping as the GResult overload.
        /// </summary>
        public static RequestSeedStatistic convertToRequestObject(SGResult result) {
            RequestSeedStatistic value = new RequestSeedStatistic();
            value.run_count = result.numberRuns;
            value.win_count = result.numberA;
            value.win_count_extra = result.numberB;
            value.lose_count = result.numberC;
            value.seed_dynamic = result.convertGraphicsToCSVString();
            return value;
        }

        /// <summary>
        /// Parses a text report split on its "----" lines (the values hold minus signs); pieces of
        /// one character or less are dropped and the next four are kept.
        /// </summary>
        public static RequestSeedStatistic convertToRequestObject(string value) {
            RequestSeedStatistic requestSeed = new RequestSeedStatistic();
            string[] data = value.Split(new string[] { "----" }, System.StringSplitOptions.None);

            string[] temp = new string[4];
            // Fills temp in order, so it ends up holding the first pieces longer than one
            // character; an empty piece from back-to-back separators is skipped.
            for(int i = 0, j=0; i < data.Length; i++) {
                if( data[i].Length > 1) {
                    temp[j] = data[i];
                    j++;
                }
            }
            data = temp;

            // The first line of each piece is not read; run_count comes from the second line of
            // the first piece.
            string[] val = data[0].Split('\n');

            requestSeed.run_count = parseValue(val[1]);

            val = data[1].Split('\n');

            requestSeed.win_count = parseValue(val[1]);
            requestSeed.win_count_extra = parseValue(val[2]);
            requestSeed.lose_count = parseValue(val[3]);

            val = data[2].Split('\n');

            // The fourth kept piece is stored whole, with its separators already stripped.
            requestSeed.seed_dynamic = data[3];
            
            return requestSeed;
        }

        /// <summary>
        /// Returns the integer after the first '=', so "a=12" gives 12. A line with no '=' gives
        /// -1, and one ending in '=' gives 0.
        /// </summary>
        private static int parseValue(string value) {
            int index = value.IndexOf('=');
            if(index == -1) {
                return -1;
            }
            return parseInt(value.Substring(index + 1));
        }

        /// <summary>
        /// Null or empty text counts as 0. Anything else goes to int.Parse, which throws
        /// FormatException on non-numeric text.
        /// </summary>
        private static int parseInt(string value) {
            if(value == null || value.Length == 0) {
                return 0;
            }
            return int.Parse(value);
        }

    }
}
