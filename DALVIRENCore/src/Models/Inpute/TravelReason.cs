/*
 * One selectable travel reason with its id and a selected flag.
 */
namespace DALVIREN.Core.Models.Inpute
{
    public class TravelReason
    {
        public string Reason { get; set; }

        public string Id { get; set; }

        public bool Selected { get; set; }
    }
}
