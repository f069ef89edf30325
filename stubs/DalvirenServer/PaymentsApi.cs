// Stand-in for the app's backend: the payments area.
using Microsoft.AspNetCore.Builder;

namespace DalvirenServer
{
    public static class PaymentsApi
    {
        public static void Map(WebApplication app, ServerStore store)
        {
        }
    }
}
