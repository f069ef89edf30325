/*
 * Exercises the account activity, purchased points and terms view models after a real sign-in,
 * checking each result against the server's store. The nested view records success through a
 * TaskCompletionSource and keeps the last failure message, so a test can await calls that report
 * back only through the view. Expected row counts add the member's history entries to the member's
 * past reservations, because the tests expect the activity list to hold both kinds of row.
 */
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.ViewModels.AccountModule;
using DalvirenServer;
using Newtonsoft.Json;
using Xunit;

namespace DALVIREN.Tests.Payments
{
    /// <summary>Job 7: account activity and its detail, expiring points, purchased points.</summary>
    public class AccountActivityTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public AccountActivityTests(ServerFixture server) => this.server = server;

        /// <summary>
        /// Implements both interaction interfaces, so one instance serves either view model.
        /// Received is replaced before each awaited callback because a TaskCompletionSource
        /// completes only once.
        /// </summary>
        class View : IAccountActivityViewModelInteraction, IPuchasedDalvirenPointVMInteraction
        {
            public TaskCompletionSource<bool> Received = new TaskCompletionSource<bool>();
            public string Failure;
            public void DidReceiveSuccess() => Received.TrySetResult(true);
            /// <summary>
            /// A null message is stored as an empty string, so a non-null Failure means a failure
            /// was reported even when it carried no text.
            /// </summary>
            public void DidReceiveFailure(string errorMessage) => Failure = errorMessage ?? "";
        }

        [Fact]
        public async Task ActivityShowsTheMembersHistoryWithItsDetailAndFilters()
        {
            var member = await Session.SignInAsync(server);
            var view = new View();
            var activity = new AccountActivityViewModel(view);

            await activity.GetAccountActivityListAsync();

            var rows = activity.LstFilteredPointHistory;
            // Only reservations with status "past" count toward the rows, alongside every history
            // entry.
            var stays = server.Store.Reservations.Count(r => r.MemberId == member.MemberId && r.Status == "past");
            Assert.Equal(member.ActivityHistory.Count + stays, rows.Count);
            // Rows must already be newest first: ordering them by date descending must give back
            // the same sequence.
            Assert.Equal(rows.OrderByDescending(r => r.date).Select(r => r.date), rows.Select(r => r.date));
            Assert.Equal("+500 pts", rows.Single(r => r.title == "Birthday bonus").GetPoints);
            var purchase = rows.Single(r => r.IsTypeVoucher);
            Assert.True(purchase.IsTappable);
            // The voucher purchase row is tappable, and its single description line carries the
            // quantity bought, 2 in the seeded data.
            Assert.Equal(2, purchase.DispalyDescriptionList.Single().quantity);
            Assert.True(activity.IsEndOfList);

            // The filter call returns nothing and reports through DidReceiveSuccess, so a fresh
            // completion source is needed; the old one has already completed.
            view.Received = new TaskCompletionSource<bool>();
            activity.GetFilteredAccountActivityList((int)DALVIREN.Core.Configurations.AccountActivitySortCategory.Redeemed);
            await view.Received.Task;
            Assert.NotEmpty(activity.LstFilteredPointHistory);
            // Redeemed rows show a minus sign and the value in US number format. For example, 1500
            // becomes "-1,500 pts".
            Assert.All(activity.LstFilteredPointHistory, r => Assert.Equal("-" + r.points.ToString("N0", CommonUtility.USCulture) + " pts", r.GetPoints));
        }

        [Fact]
        public async Task ActivityIsPagedTenRowsAtATime()
        {
            var member = await Session.SignInAsync(server, "bea.lim@example.com", "Secret#22");
            // Twelve extra entries, dated the 1st to the 12th, push the list past a single page.
            for (int day = 1; day <= 12; day++)
                member.ActivityHistory.Add(new ActivityEntry { Date = "2026-01-" + day.ToString("00"), Title = "Stay bonus", ActivityType = "Earned", PointsType = "promotion", Points = 100 });
            var activity = new AccountActivityViewModel(new View());

            await activity.GetAccountActivityListAsync();
            // The first call loads ten rows and leaves more to fetch. The second call appends the
            // rest: the 12 added entries plus the seeded history and past stays.
            Assert.Equal(10, activity.LstFilteredPointHistory.Count);
            Assert.False(activity.IsEndOfList);

            await activity.GetAccountActivityListAsync();
            var total = member.ActivityHistory.Count + server.Store.Reservations.Count(r => r.MemberId == member.MemberId && r.Status == "past");
            Assert.Equal(total, activity.LstFilteredPointHistory.Count);
            // All twelve added dates appear once the list is complete, so paging neither drops nor
            // repeats a row.
            Assert.Equal(12, activity.LstFilteredPointHistory.Where(r => r.title == "Stay bonus").Select(r => r.date).Distinct().Count());
            Assert.True(activity.IsEndOfList);
        }

        [Fact]
        public async Task PurchasedPointsExpiringPointsAndTermsComeFromTheAccount()
        {
            var member = await Session.SignInAsync(server);
            var view = new View();
            var purchased = new PurchasedDalvirenPointViewModel(view);

            Assert.True(await purchased.GetPurchasePointDetailAsync(true));
            // The purchase balance shown is the member's whole points total, as text.
            Assert.Equal(member.Points.ToString(), purchased.PointsPurchaseBalance);
            var bought = purchased.LstTransactionDetails.Single();
            Assert.Equal(5500, bought.Points);
            // PurchasePointsType maps the transaction's raw points type string to the Purchased
            // enum value.
            Assert.Equal(DALVIREN.Core.Configurations.PurchasePointType.Purchased, purchased.PurchasePointsType(bought.PointsType));
            Assert.True(purchased.IsEndOfList);

            Assert.True(await purchased.GetTermsNConditionAsync());
            Assert.Contains("three years", purchased.TermsAndConditions);

            // Expiring points are read back from the dashboard profile stored in preferences and
            // compared with the store's total.
            var dashboard = JsonConvert.DeserializeObject<MemberDashboardOutput>(PreferenceDataHelper.Instance.GetStringFor("MemberDashboardProfile"));
            Assert.Equal(member.ExpiringPoints.Sum(p => p.points), dashboard.memberDashboard.expiringPoints.Sum(p => p.points));
        }

        [Fact]
        public async Task AnExpiredSessionIsRenewedOnceAndTheListStillComes()
        {
            await Session.SignInAsync(server);
            var expired = AppSingletonHelper.Current.User.token;
            // The store expires the token the app holds, so the next call is answered
            // unauthorized. The call must still succeed, and the app's token must differ
            // afterwards, which shows the session was renewed.
            server.Store.ExpireToken(expired);

            var purchased = new PurchasedDalvirenPointViewModel(new View());
            Assert.True(await purchased.GetPurchasePointDetailAsync(true));
            Assert.NotEmpty(purchased.LstTransactionDetails);
            Assert.NotEqual(expired, AppSingletonHelper.Current.User.token);
        }
    }
}
