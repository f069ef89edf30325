
/*
 * Declares an adapter class with an empty constructor and nothing else.
 */
namespace DALVIREN.Droid.Adapters
{
    public class VoucherPurchaseOptionListAdapter
    {
        public VoucherPurchaseOptionListAdapter()
        {

        }
    }
}
