// Stand-in for the app's backend: the account area.
using Microsoft.AspNetCore.Builder;

namespace DalvirenServer
{
    public static class AccountApi
    {
        public static void Map(WebApplication app, ServerStore store)
        {
        }
    }
}
