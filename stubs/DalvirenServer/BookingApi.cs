// Stand-in for the app's backend: the booking area.
using Microsoft.AspNetCore.Builder;

namespace DalvirenServer
{
    public static class BookingApi
    {
        public static void Map(WebApplication app, ServerStore store)
        {
        }
    }
}
