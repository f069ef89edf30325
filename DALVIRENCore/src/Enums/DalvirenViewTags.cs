namespace DALVIREN.Core.Enums
{
    /// <summary>
    /// Where a tapped call to action sits, as reported to analytics (the location id of a
    /// generic CTA click-through).
    /// </summary>
    public enum DalvirenViewTags
    {
        GuestViewOfferLearnmore,
        DALVIRENViewOfferLearnmore
    }
}
