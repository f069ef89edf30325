// Stand-in for the app's backend: the social area.
using Microsoft.AspNetCore.Builder;

namespace DalvirenServer
{
    public static class SocialApi
    {
        public static void Map(WebApplication app, ServerStore store)
        {
        }
    }
}
