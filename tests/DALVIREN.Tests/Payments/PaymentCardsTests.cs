/*
 * Tests saved payment cards: listing, adding through the gateway page, making a card default and
 * removing it. A card is added only when the return address from the page carries a transaction
 * that GetTransactionStatus accepts. Each change is checked against the member's cards in the
 * store.
 */
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Core.ViewModels.Base;
using Xunit;

namespace DALVIREN.Tests.Payments
{
    /// <summary>Job 9: payment cards: list, add, update, remove.</summary>
    public class PaymentCardsTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public PaymentCardsTests(ServerFixture server) => this.server = server;

        class View : IViewModelInteraction
        {
            public int Successes;
            public void DidReceiveSuccess() => Successes++;
        }

        [Fact]
        public async Task ACardEnteredOnTheGatewayPageIsAddedMadeDefaultAndRemoved()
        {
            var member = await Session.SignInAsync(server);
            var cards = new CreditCardsViewModel(new View());
            await cards.GetCreditCards(true);
            // The seeded card shows last digits 1111 and expiry 08/28.
            Assert.Equal("1111", cards.CreditCards.Single().CreditCardDisplayName);
            Assert.Equal("08/28", cards.CreditCards.Single().CcExpiryDate);

            var page = await cards.GetAddCreditCardUrl();
            // These are the page's form fields. The address it sends back must carry
            // transaction_id for the status call to add the card.
            var back = await Session.SubmitPageAsync(page.PaymentUrl, ("card_number", "5555 5555 5555 4444"), ("expiry", "11/29"), ("holder_name", "ALEX TAN"));
            Assert.Contains("transaction_id=", back);
            Assert.True(await cards.GetTransactionStatus(back));

            var added = cards.CreditCards.Single(c => c.CreditCardDisplayName == "4444");
            // The added card is typed MASTERCARD and does not become the default.
            Assert.Equal("MASTERCARD", added.CcType);
            Assert.False(added.IsDefault);
            Assert.Equal(2, member.Cards.Count);

            // UpdateCreditCard makes the card default; the list then puts it first, and the store
            // agrees.
            Assert.True(await cards.UpdateCreditCard(added));
            Assert.Equal(added.CcId, cards.CreditCards.First().CcId);
            Assert.True(cards.CreditCards.First().IsDefault);
            Assert.Equal(added.CcId, member.Cards.Single(c => c.IsDefault).CcId);

            // Removing the default card leaves only the seeded card, which is default again after
            // a reload.
            Assert.True(await cards.RemoveCreditCard(cards.CreditCards.First()));
            Assert.DoesNotContain(cards.CreditCards, c => c.CcId == added.CcId);
            await cards.GetCreditCards(true);
            Assert.Equal("1111", cards.CreditCards.Single().CreditCardDisplayName);
            Assert.True(cards.CreditCards.Single().IsDefault);
        }

        [Fact]
        public async Task NoCardIsAddedUnlessTheGatewayPageTookOne()
        {
            var member = await Session.SignInAsync(server);
            var cards = new CreditCardsViewModel(new View());
            var before = member.Cards.Count;

            // The page refuses a number that fails the check digit and does not send the app back.
            var page = await cards.GetAddCreditCardUrl();
            using (var http = new HttpClient())
            {
                // The post goes straight to the page without SubmitPageAsync, because a refused
                // post redirects nowhere.
                var refused = await http.PostAsync(page.PaymentUrl, new FormUrlEncodedContent(new[] { new System.Collections.Generic.KeyValuePair<string, string>("card_number", "4111111111111112") }));
                Assert.Equal(System.Net.HttpStatusCode.BadRequest, refused.StatusCode);
            }
            // Coming back without a transaction of the page (the user pressed Back).
            Assert.False(await cards.GetTransactionStatus(string.Empty));
            Assert.Equal(before, member.Cards.Count);
        }
    }
}
