/*
 * Guest update body with no attributes, so its property names are the keys; Guests is the one
 * capitalized key and every value is a string.
 */
namespace DALVIREN.Core.Models.Inpute
{
    public class UpdateGuestInpute
    {
      
        public string messageId { set; get; }
        public string pmsId { set; get; }
        public string Guests { set; get; }
        public string firstname { set; get; }
        public string lastname { set; get; }
        public string emailAddress { set; get; }
        public string action { set; get; }
        public string pmsMemberId { set; get; }
        public string propertyCode { set; get; }



    }
}
