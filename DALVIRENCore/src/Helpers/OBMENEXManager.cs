namespace DALVIREN.Core.Helpers
{
    /// <summary>
    /// The member's session with the guest messaging service, as stored at its sign-in.
    /// </summary>
    public class OBMENEXManager
    {
        public static OBMENEXManager Instance { get; } = new OBMENEXManager();

        private OBMENEXManager()
        {
        }

        public string Token => AppSingletonHelper.Current.ObmenexUserData?.Token;
    }
}
