// Stand-in for the app's backend: the stay area.
using Microsoft.AspNetCore.Builder;

namespace DalvirenServer
{
    public static class StayApi
    {
        public static void Map(WebApplication app, ServerStore store)
        {
        }
    }
}
