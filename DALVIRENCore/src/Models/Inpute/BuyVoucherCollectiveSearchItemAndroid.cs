namespace DALVIREN.Core.Models.Inpute
{
    /// <summary>
    /// Has no JSON attributes, so if it is ever serialized, the property names are used as written.
    /// </summary>
    public class BuyVoucherCollectiveSearchItemAndroid
    {
        public string DisplayItemCode { get; set; }

        public string DisplayItemName { get; set; }

        public bool DisplayItemIsSelectedProperty { get; set; }

        /// <summary>
        /// Plain int with no range enforced here.
        /// </summary>
        public int DisplaySection { get; set; }

        /// <summary>
        /// The group a row of the combined search list belongs to; section titles are drawn plain.
        /// </summary>
        public enum ItemSection
        {
            Country,
            City,
            Property,
            SectionTitle = 500
        }
    }
}
