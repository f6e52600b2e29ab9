
/*
 * Holds three purchase category labels, IAP, Boosters and Others, as static readonly strings that
 * must be matched exactly.
 */
namespace Modules
{
    namespace App
    {
        namespace Models
        {
            namespace Types
            {
                namespace Const
                {
                    public class PurchaseCategory
                    {
                        public static readonly string Iap = "IAP";
                        public static readonly string Boosters = "Boosters";
                        public static readonly string Others = "Others";
                    }
                }
            }
        }
    }
}
