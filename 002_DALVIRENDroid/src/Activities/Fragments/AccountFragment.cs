namespace DALVIREN.Droid.Activities.Fragments
{
    /// <summary>
    /// The account screen of the Account tab. AccountHuwaiFragment is the same screen, chosen
    /// instead for Huawei devices on Android 9.
    /// </summary>
    public class AccountFragment : AccountHuwaiFragment
    {
    }
}
