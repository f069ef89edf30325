/*
 * Holds per-reservation Go Green acceptance locally, keyed by confirmation, PMS and member ids.
 */
namespace DALVIREN.Core.Models.Inpute
{
    public class GoGreenCache
    {
        public string ConnfirmationNumber { get; set; }

        public string PmsId { get; set; }

        public string MemberId { get; set; }

        public bool GoGreenAccepted { get; set; }
    }
}
