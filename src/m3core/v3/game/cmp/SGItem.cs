/*
 * Pair of counters, count and total, that SGStatisticTree raises together or separately. They
 * print as "[ count / total ]", so count 2 and total 5 give "[ 2 / 5 ]".
 */
namespace m3core.v3.game.cmp
{
    public class SGItem
    {
        public SGItem() { }
        public SGItem(int total, int count)
        {
            this.total = total;
            this.count = count;
        }

        public int total{get;set;}

        public int count { get; set; }

        public void incAll()
        {
            total++;
            count++;
        }

        public void incTotal()
        {
            total++;
        }

        public void incCount()
        {
            count++;
        }

        /// <summary>
        /// Copies both counters into a new object, so a cloned SGStatisticTree does not share
        /// counters with its source.
        /// </summary>
        public SGItem Clone()
        {
            SGItem item = new SGItem();
            item.total = this.total;
            item.count = this.count;
            return item;
        }

        public override string ToString()
        {
            return "[ " + count + " / " + total + " ]";
        }
    }
}
