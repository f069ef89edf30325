/*
 * Guest age bands; the values are 0 to 3 in declaration order, so reordering the members changes
 * their integer values.
 */
namespace DALVIREN.Core.Models.Output
{
    public enum DemographiesAgeRange
    {
        BELOWTWELVEYEAR,
        BELOWTWELVEMONTHS,
        BELOWEIGHTEENYEARS,
        SENIORCITIZENADULT
    }
}
