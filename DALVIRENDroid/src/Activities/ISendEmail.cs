/*
 * Callback asking the implementer to send an email.
 */
namespace DALVIREN.Droid.Activities
{
    public interface ISendEmail
    {
        void SendEmail();
    }
}
