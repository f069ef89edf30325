using System.Collections.Generic;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.Activities.Fragments.MobileKey;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// The Saflok keys on the device: the same rows as MobileKeyCountAdapter (room, property and the remove action).
    /// </summary>
    public class SaflokMobileKeyCountAdapter : MobileKeyCountAdapter
    {
        public SaflokMobileKeyCountAdapter(IRemoveMobileKey listener, List<MobileKeyInfo> dataList, LangMobileKey language) : base(listener, dataList, language)
        {
        }
    }
}
