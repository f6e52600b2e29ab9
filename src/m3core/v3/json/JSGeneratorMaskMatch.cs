/*
 * Produces the table of match patterns as an array of 31 MShape objects. Each shape pairs a
 * TypeMatchMask category and a TypePriority with a list of PVector2 cell offsets. Every private
 * factory builds one fresh shape whose mask always includes (0,0), with the other cells given as
 * offsets from it. generateMaskMatch calls the factories in a fixed order and stores each result
 * in a fixed slot. The horizontal masks vary the second component and the vertical ones vary the
 * first, and the L, T and square shapes use the same two axes. No state is kept, so every call
 * returns new objects.
 */
using m3core.v3.type;
using m3core.v3.cmp;

namespace m3core.v3.json
{
    public class JSGeneratorMaskMatch
    {
        public JSGeneratorMaskMatch()
        {
        }

        /**
         * @return Шаблоны со специальными индексами
         * */
        public MShape[] generateMaskMatch()
        {
            // The array length has to equal the number of slots filled below. If a shape is added
            // without raising 31, the write throws IndexOutOfRangeException, and any slot left
            // unfilled stays null.
            MShape[] masks = new MShape[31];

            // Slots 0–5 hold straight lines of 3, 4 and 5 cells, 6–17 hold L shapes, 18–21 hold T
            // shapes, 22–29 hold a 2x2 square with one extra cell, and 30 holds the plain square.
            // Slot order does not follow priority: slot 30 is BELOW_AVERAGE while slots 22–29 are
            // AVERAGE.
            masks[0] = createMatch3Hor();
            masks[1] = createMatch3Ver();

            // Four-in-a-row uses separate HOR and VER types, whereas both three-in-a-row masks
            // share MASK_MATCH3.
            masks[2] = createMatch4Hor();
            masks[3] = createMatch4Ver();

            masks[4] = createMatch5Hor();
            masks[5] = createMatch5Ver();

            masks[6] = createMatchL1();
            masks[7] = createMatchL2();
            masks[8] = createMatchL3();
            masks[9] = createMatchL4();
            masks[10] = createMatchL1_1();
            masks[11] = createMatchL2_1();
            masks[12] = createMatchL3_1();
            masks[13] = createMatchL4_1();
            masks[14] = createMatchL1_2();
            masks[15] = createMatchL2_2();
            masks[16] = createMatchL3_2();
            masks[17] = createMatchL4_2();

            masks[18] = createMatchT1();
            masks[19] = createMatchT2();
            masks[20] = createMatchT3();
            masks[21] = createMatchT4();

            masks[22] = createMatchReck_1();
            masks[23] = createMatchReck_2();
            masks[24] = createMatchReck_3();
            masks[25] = createMatchReck_4();

            masks[26] = createMatchReck_1_1();
            masks[27] = createMatchReck_2_1();
            masks[28] = createMatchReck_3_1();
            masks[29] = createMatchReck_4_1();

            masks[30] = createMatchReck();
            return  masks;
        }

        /// <summary>
        /// This is the plain 2x2 block of offsets (0..1, 0..1). It has four cells and BELOW_AVERAGE
        /// priority, one step below the five-cell square variants.
        /// </summary>
        private MShape createMatchReck()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_MATCH_RECT;
            m.priority = TypePriority.BELOW_AVERAGE;
            m.mask = new PVector2[4];
            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, 1);
            m.mask[2] = new PVector2(1, 0);
            m.mask[3] = new PVector2(1, 1);
            return m;
        }

        /// <summary>
        /// Each of the eight five-cell square variants adds one cell that touches a side of the 2x2
        /// block. Here (2,0) continues the column past (1,0). Taken together, the eight methods
        /// cover both cells along each of the four sides, and none uses a diagonal corner. For
        /// example, the side beyond first = 1 is (2,0) here and (2,1) in createMatchReck_1_1.
        /// </summary>
        private MShape createMatchReck_1()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_MATCH_RECT;
            m.priority = TypePriority.AVERAGE;
            m.mask = new PVector2[5];
            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, 1);
            m.mask[2] = new PVector2(1, 0);
            m.mask[3] = new PVector2(1, 1);
            m.mask[4] = new PVector2(2, 0);
            return m;
        }
        /// <summary>
        /// The extra cell (1,2) lies past the block on the second-component side, next to (1,1).
        /// Its partner on that side is (0,2) in createMatchReck_2_1.
        /// </summary>
        private MShape createMatchReck_2()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_MATCH_RECT;
            m.priority = TypePriority.AVERAGE;
            m.mask = new PVector2[5];
            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, 1);
            m.mask[2] = new PVector2(1, 0);
            m.mask[3] = new PVector2(1, 1);
            m.mask[4] = new PVector2(1, 2);
            return m;
        }

        /// <summary>
        /// A negative offset makes the shape reach below the anchor. Here (-1,1) lies before the
        /// block on the first-component side, and (-1,0) in createMatchReck_3_1 completes that
        /// side.
        /// </summary>
        private MShape createMatchReck_3()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_MATCH_RECT;
            m.priority = TypePriority.AVERAGE;
            m.mask = new PVector2[5];
            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, 1);
            m.mask[2] = new PVector2(1, 0);
            m.mask[3] = new PVector2(1, 1);
            m.mask[4] = new PVector2(-1, 1);
            return m;
        }

        /// <summary>
        /// The extra cell (0,-1) lies before the block on the second-component side, and (1,-1) in
        /// createMatchReck_4_1 is the other cell of that side.
        /// </summary>
        private MShape createMatchReck_4()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_MATCH_RECT;
            m.priority = TypePriority.AVERAGE;
            m.mask = new PVector2[5];
            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, 1);
            m.mask[2] = new PVector2(1, 0);
            m.mask[3] = new PVector2(1, 1);
            m.mask[4] = new PVector2(0, -1);
            return m;
        }

        /// <summary>
        /// The four _1 variants take the remaining cell of each side covered by the unsuffixed
        /// variants. They keep the same type and AVERAGE priority, so nothing in the shape itself
        /// tells the two groups apart.
        /// </summary>
        private MShape createMatchReck_1_1()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_MATCH_RECT;
            m.priority = TypePriority.AVERAGE;
            m.mask = new PVector2[5];
            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, 1);
            m.mask[2] = new PVector2(1, 0);
            m.mask[3] = new PVector2(1, 1);
            m.mask[4] = new PVector2(2, 1);
            return m;
        }

        private MShape createMatchReck_2_1()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_MATCH_RECT;
            m.priority = TypePriority.AVERAGE;
            m.mask = new PVector2[5];
            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, 1);
            m.mask[2] = new PVector2(1, 0);
            m.mask[3] = new PVector2(1, 1);
            m.mask[4] = new PVector2(0, 2);
            return m;
        }

        private MShape createMatchReck_3_1()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_MATCH_RECT;
            m.priority = TypePriority.AVERAGE;
            m.mask = new PVector2[5];
            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, 1);
            m.mask[2] = new PVector2(1, 0);
            m.mask[3] = new PVector2(1, 1);
            m.mask[4] = new PVector2(-1, 0);
            return m;
        }

        private MShape createMatchReck_4_1()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_MATCH_RECT;
            m.priority = TypePriority.AVERAGE;
            m.mask = new PVector2[5];
            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, 1);
            m.mask[2] = new PVector2(1, 0);
            m.mask[3] = new PVector2(1, 1);
            m.mask[4] = new PVector2(1, -1);
            return m;
        }

        /// <summary>
        /// The mask (0,0),(0,1),(0,2) is a line of three along the second component. It has the
        /// lowest priority of any shape here.
        /// </summary>
        private MShape createMatch3Hor()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_MATCH3;
            m.priority = TypePriority.LOW;
            m.mask = new PVector2[3];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, 1);
            m.mask[2] = new PVector2(0, 2);

            return m;
        }

        /// <summary>
        /// This is the same three-cell line turned onto the first component. It keeps the
        /// MASK_MATCH3 type and LOW priority.
        /// </summary>
        private MShape createMatch3Ver()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_MATCH3;
            m.priority = TypePriority.LOW;
            m.mask = new PVector2[3];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(1, 0);
            m.mask[2] = new PVector2(2, 0);

            return m;
        }

        /// <summary>
        /// Four cells with second-component offsets 0..3 give AVERAGE priority, one step above
        /// three in a row.
        /// </summary>
        private MShape createMatch4Hor()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_MATCH4_HOR;
            m.priority = TypePriority.AVERAGE;
            m.mask = new PVector2[4];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, 1);
            m.mask[2] = new PVector2(0, 2);
            m.mask[3] = new PVector2(0, 3);

            return m;
        }

        private MShape createMatch4Ver()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_MATCH4_VER;
            m.priority = TypePriority.AVERAGE;
            m.mask = new PVector2[4];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(1, 0);
            m.mask[2] = new PVector2(2, 0);
            m.mask[3] = new PVector2(3, 0);

            return m;
        }

        /// <summary>
        /// Five in a line, with offsets 0..4, is the only pattern given HIGH priority. So it
        /// outranks the L shapes, which are ABOVE_AVERAGE.
        /// </summary>
        private MShape createMatch5Hor()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_MATCH5_HOR;
            m.priority = TypePriority.HIGH;
            m.mask = new PVector2[5];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, 1);
            m.mask[2] = new PVector2(0, 2);
            m.mask[3] = new PVector2(0, 3);
            m.mask[4] = new PVector2(0, 4);

            return m;
        }

        private MShape createMatch5Ver()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_MATCH5_VER;
            m.priority = TypePriority.HIGH;
            m.mask = new PVector2[5];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(1, 0);
            m.mask[2] = new PVector2(2, 0);
            m.mask[3] = new PVector2(3, 0);
            m.mask[4] = new PVector2(4, 0);

            return m;
        }

        /// <summary>
        /// The T shapes share the same 5-cell layout: a 3-cell bar centred on the anchor plus a
        /// 2-cell stem from that centre. Here the bar runs along the second component from -1 to 1,
        /// and the stem goes to -1 and -2 on the first component.
        /// </summary>
        private MShape createMatchT1()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_T;
            m.priority = TypePriority.BELOW_AVERAGE;
            m.mask = new PVector2[5];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, -1);
            m.mask[2] = new PVector2(0, 1);
            m.mask[3] = new PVector2(-1, 0);
            m.mask[4] = new PVector2(-2, 0);
            return m;
        }

        /// <summary>
        /// The bar is the same as in createMatchT1, but the stem points the other way, to (1,0) and
        /// (2,0).
        /// </summary>
        private MShape createMatchT2()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_T;
            m.priority = TypePriority.BELOW_AVERAGE;
            m.mask = new PVector2[5];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, -1);
            m.mask[2] = new PVector2(0, 1);
            m.mask[3] = new PVector2(1, 0);
            m.mask[4] = new PVector2(2, 0);

            return m;
        }

        /// <summary>
        /// The bar now runs along the first component from -1 to 1, and the stem extends to +1 and
        /// +2 on the second component.
        /// </summary>
        private MShape createMatchT3()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_T;
            m.priority = TypePriority.BELOW_AVERAGE;
            m.mask = new PVector2[5];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(-1, 0);
            m.mask[2] = new PVector2(1, 0);
            m.mask[3] = new PVector2(0, 1);
            m.mask[4] = new PVector2(0, 2);

            return m;
        }

        /// <summary>
        /// The bar is the same as in createMatchT3, with the stem mirrored to (0,-1) and (0,-2).
        /// </summary>
        private MShape createMatchT4()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_T;
            m.priority = TypePriority.BELOW_AVERAGE;
            m.mask = new PVector2[5];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(-1, 0);
            m.mask[2] = new PVector2(1, 0);
            m.mask[3] = new PVector2(0, -1);
            m.mask[4] = new PVector2(0, -2);

            return m;
        }

        /// <summary>
        /// The anchor is the corner of the L, with two 2-cell arms leaving it, for five cells in
        /// all. In createMatchL1 both arms point positive: (0,1),(0,2) and (1,0),(2,0). The three
        /// other basic L shapes flip the sign of one arm or of both.
        /// </summary>
        private MShape createMatchL1()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_L;
            m.priority = TypePriority.ABOVE_AVERAGE;
            m.mask = new PVector2[5];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, 1);
            m.mask[2] = new PVector2(0, 2);
            m.mask[3] = new PVector2(1, 0);
            m.mask[4] = new PVector2(2, 0);

            return m;
        }

        /// <summary>
        /// Both arms point negative: the second component goes to -1 and -2, and the first
        /// component goes to -1 and -2.
        /// </summary>
        private MShape createMatchL2()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_L;
            m.priority = TypePriority.ABOVE_AVERAGE;
            m.mask = new PVector2[5];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, -1);
            m.mask[2] = new PVector2(0, -2);
            m.mask[3] = new PVector2(-1, 0);
            m.mask[4] = new PVector2(-2, 0);

            return m;
        }

        /// <summary>
        /// The second-component arm points positive and the first-component arm points negative.
        /// </summary>
        private MShape createMatchL3()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_L;
            m.priority = TypePriority.ABOVE_AVERAGE;
            m.mask = new PVector2[5];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, 1);
            m.mask[2] = new PVector2(0, 2);
            m.mask[3] = new PVector2(-1, 0);
            m.mask[4] = new PVector2(-2, 0);

            return m;
        }

        /// <summary>
        /// The second-component arm points negative and the first-component arm points positive,
        /// the reverse of createMatchL3.
        /// </summary>
        private MShape createMatchL4()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_L;
            m.priority = TypePriority.ABOVE_AVERAGE;
            m.mask = new PVector2[5];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, -1);
            m.mask[2] = new PVector2(0, -2);
            m.mask[3] = new PVector2(1, 0);
            m.mask[4] = new PVector2(2, 0);

            return m;
        }

        /// <summary>
        /// The _1 variants add a sixth cell that continues the second-component arm one step past
        /// the corner. Here that cell is (0,-1), which turns offsets -1..2 into a line of four that
        /// still meets the (1,0),(2,0) arm at the anchor. The type stays MASK_L and the priority
        /// stays ABOVE_AVERAGE.
        /// </summary>
        private MShape createMatchL1_1()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_L;
            m.priority = TypePriority.ABOVE_AVERAGE;
            m.mask = new PVector2[6];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, 1);
            m.mask[2] = new PVector2(0, 2);
            m.mask[3] = new PVector2(1, 0);
            m.mask[4] = new PVector2(2, 0);
            m.mask[5] = new PVector2(0, -1);

            return m;
        }

        /// <summary>
        /// The added cell (0,1) extends the line of createMatchL2 to second-component offsets
        /// -2..1.
        /// </summary>
        private MShape createMatchL2_1()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_L;
            m.priority = TypePriority.ABOVE_AVERAGE;
            m.mask = new PVector2[6];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, -1);
            m.mask[2] = new PVector2(0, -2);
            m.mask[3] = new PVector2(-1, 0);
            m.mask[4] = new PVector2(-2, 0);
            m.mask[5] = new PVector2(0, 1);

            return m;
        }

        /// <summary>
        /// The added cell (0,-1) extends the line of createMatchL3 to second-component offsets
        /// -1..2.
        /// </summary>
        private MShape createMatchL3_1()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_L;
            m.priority = TypePriority.ABOVE_AVERAGE;
            m.mask = new PVector2[6];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, 1);
            m.mask[2] = new PVector2(0, 2);
            m.mask[3] = new PVector2(-1, 0);
            m.mask[4] = new PVector2(-2, 0);
            m.mask[5] = new PVector2(0, -1);

            return m;
        }

        /// <summary>
        /// The added cell (0,1) extends the line of createMatchL4 to second-component offsets
        /// -2..1.
        /// </summary>
        private MShape createMatchL4_1()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_L;
            m.priority = TypePriority.ABOVE_AVERAGE;
            m.mask = new PVector2[6];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, -1);
            m.mask[2] = new PVector2(0, -2);
            m.mask[3] = new PVector2(1, 0);
            m.mask[4] = new PVector2(2, 0);
            m.mask[5] = new PVector2(0, 1);

            return m;
        }

        /// <summary>
        /// The _2 variants instead continue the first-component arm past the corner. Here (-1,0)
        /// makes first-component offsets -1..2 a line of four, while the (0,1),(0,2) arm is
        /// unchanged.
        /// </summary>
        private MShape createMatchL1_2()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_L;
            m.priority = TypePriority.ABOVE_AVERAGE;
            m.mask = new PVector2[6];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, 1);
            m.mask[2] = new PVector2(0, 2);
            m.mask[3] = new PVector2(1, 0);
            m.mask[4] = new PVector2(2, 0);
            m.mask[5] = new PVector2(-1, 0);

            return m;
        }

        /// <summary>
        /// The added cell (1,0) extends the first-component arm of createMatchL2 to offsets -2..1.
        /// </summary>
        private MShape createMatchL2_2()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_L;
            m.priority = TypePriority.ABOVE_AVERAGE;
            m.mask = new PVector2[6];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, -1);
            m.mask[2] = new PVector2(0, -2);
            m.mask[3] = new PVector2(-1, 0);
            m.mask[4] = new PVector2(-2, 0);
            m.mask[5] = new PVector2(1, 0);

            return m;
        }

        /// <summary>
        /// The added cell (1,0) extends the first-component arm of createMatchL3 to offsets -2..1.
        /// </summary>
        private MShape createMatchL3_2()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_L;
            m.priority = TypePriority.ABOVE_AVERAGE;
            m.mask = new PVector2[6];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, 1);
            m.mask[2] = new PVector2(0, 2);
            m.mask[3] = new PVector2(-1, 0);
            m.mask[4] = new PVector2(-2, 0);
            m.mask[5] = new PVector2(1, 0);

            return m;
        }

        /// <summary>
        /// The added cell (-1,0) extends the first-component arm of createMatchL4 to offsets -1..2,
        /// which completes the four orientations of the _2 group.
        /// </summary>
        private MShape createMatchL4_2()
        {
            MShape m = new MShape();
            m.type = TypeMatchMask.MASK_L;
            m.priority = TypePriority.ABOVE_AVERAGE;
            m.mask = new PVector2[6];

            m.mask[0] = new PVector2(0, 0);
            m.mask[1] = new PVector2(0, -1);
            m.mask[2] = new PVector2(0, -2);
            m.mask[3] = new PVector2(1, 0);
            m.mask[4] = new PVector2(2, 0);
            m.mask[5] = new PVector2(-1, 0);

            return m;
        }
    }
}
