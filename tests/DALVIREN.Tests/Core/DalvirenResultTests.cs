/*
 * Checks the retry rule of a result. A 401 answer asks for a retry while its retry count is zero
 * and stops asking once the count is one. A 500 answer is not unauthorized.
 */
using System.Net;
using DALVIREN.Core.Models;
using Xunit;

namespace DALVIREN.Tests.Core
{
    public class DalvirenResultTests
    {
        [Fact]
        public void OnlyAFirstUnauthorizedAnswerIsRetried()
        {
            var unauthorized = new DalvirenResult { StatusCode = HttpStatusCode.Unauthorized };
            Assert.True(unauthorized.IsUnauthorized());
            Assert.True(unauthorized.NeedRetry(0));

            unauthorized.retry = 1;
            Assert.False(unauthorized.NeedRetry(0));

            Assert.False(new DalvirenResult { StatusCode = HttpStatusCode.InternalServerError }.IsUnauthorized());
        }
    }
}
