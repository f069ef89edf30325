/*
 * Preference kinds a member can set, from currency and language to offers, rooms, interests and
 * notifications, plus two reason kinds.
 */
namespace DALVIREN.Core.Configurations
{
    public enum PreferenceType
    {
        Currency,
        Language,
        EmailMemberOffer,
        EmailCorporateOfffer,
        RoomPreference,
        InterestPreference,
        PushNotification,
        EmailMemberAndCorporateOffer
    }
    public enum ReasonType
    {
        SocialWall,
        HealthDeclaration
    }
}
