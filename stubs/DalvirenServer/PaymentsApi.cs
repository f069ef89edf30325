// Stand-in for the app's backend: the payments area (vouchers, points, tier, cards, payments, account
// activity). The payment gateway takes no money: an order counts as paid only after ServerStore.MarkPaid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace DalvirenServer
{
    public static class PaymentsApi
    {
        const string TierProgrammeCode = "TIERPOINTS";

        public static void Map(WebApplication app, ServerStore store)
        {
            MapActivityAndPoints(store);
            MapCards(store);
            MapVouchers(store);
            MapPayments(store);
        }

        static string Today => DateTime.Today.ToString("yyyy-MM-dd");

        static string Invariant(double value) => value.ToString(CultureInfo.InvariantCulture);

        /// <summary>The rows [start, end] (1-based, both included) of a list.</summary>
        static List<T> Page<T>(IEnumerable<T> rows, int start, int end) =>
            rows.Skip(Math.Max(start, 1) - 1).Take(Math.Max(end - Math.Max(start, 1) + 1, 0)).ToList();

        static void MapActivityAndPoints(ServerStore store)
        {
            Gateway.Odx("getaccountactivity", call =>
            {
                var member = call.RequireMember();
                var input = call.As<AccountActivityInput>();
                var filter = string.IsNullOrEmpty(input.filter) ? "both" : input.filter;
                var stays = store.Reservations.Where(r => r.MemberId == member.MemberId && r.Status == "past").Select(r => new ActivityEntry
                {
                    Date = r.CheckOut.ToString("yyyy-MM-dd"),
                    Title = store.PropertyByCode(r.PropertyCode)?.PropertyName,
                    PropertyName = store.PropertyByCode(r.PropertyCode)?.PropertyName,
                    ActivityType = "Earned",
                    PointsType = "booking",
                    ConfirmationNumber = r.ConfirmationNumber,
                    Points = Math.Floor((double)r.TotalAmount),
                    Multiplier = 1
                });
                var rows = stays.Concat(member.ActivityHistory)
                    .Where(r => filter == "both" || string.Equals(r.ActivityType, filter, StringComparison.OrdinalIgnoreCase))
                    .OrderByDescending(r => r.Date, StringComparer.Ordinal).ToList();
                int.TryParse(input.startPage, out var start);
                if (!int.TryParse(input.endPage, out var end))
                    end = start + 9;
                return new { messageId = input.messageId, memberId = member.MemberId, pointsHistory = Page(rows, start, end) };
            });

            Gateway.Odx("getpointspurchase", call =>
            {
                var input = call.As<GetPointPurchaseRequest>();
                var rate = store.SgdRate(input.Currency);
                return new GetPointPurchaseResponse
                {
                    Pointspurchase = store.PointPackages.OrderBy(p => p.Sequence).Select(p => new PointDetails
                    {
                        Sequence = p.Sequence,
                        ProgrammeCode = p.ProgrammeCode,
                        Points = p.Points,
                        Bonus = p.Bonus,
                        LocalAmount = p.LocalAmount,
                        Amount = Invariant(Math.Round(ServerStore.ToDouble(p.LocalAmount) * rate, 2))
                    }).ToList()
                };
            });

            Gateway.Odx("verifypointspurchase", call =>
            {
                var input = call.As<VerifyPointPurchaseRequest>();
                var available = Math.Max(store.PointsPurchaseLimitSgd - store.PointsSpentThisYear(call.Member?.Email ?? input.PurchaserEmail), 0);
                if (available <= 0)
                    throw new ApiError(HttpStatusCode.BadRequest, new { errorCode = "326", errorMessage = "Points purchase limit reached", canGoToForm = false, availablePurchaseAmountSGD = "0" });
                return new VerifyPointPurchaseResponse { CanGoToForm = true, AvailablePurchaseAmountSGD = Invariant(available) };
            });

            Gateway.Odx("purchasepoints", call =>
            {
                var input = call.As<PurchasePointsRequest>();
                var order = NewOrder(store, input.OrderId, call.Member);
                order.Amount = input.Amount;
                order.PurchaserEmail = call.Member?.Email ?? input.PurchaserEmail;
                order.ReceiverEmail = input.ReceiverEmail;
                order.ProgrammeCode = input.ProgrammeCode;
                if (input.PurchaseType == "tier")
                {
                    var member = call.RequireMember();
                    var option = store.TierOptions(member, null).FirstOrDefault(t => Math.Abs(t.Amount - input.Amount) < 0.005);
                    if (option == null || input.ProgrammeCode != TierProgrammeCode)
                        throw ApiError.Bad("400", "No such tier offer");
                    order.Kind = "tier";
                    order.TierCode = option.TierCode;
                    order.Points = option.PointsToPurchase;
                    order.Bonus = option.Bonus;
                }
                else
                {
                    var package = store.PointPackages.FirstOrDefault(p => p.ProgrammeCode == input.ProgrammeCode);
                    if (package == null || Math.Abs(ServerStore.ToDouble(package.LocalAmount) - input.Amount) > 0.005)
                        throw ApiError.Bad("400", "No such points package");
                    if (input.Amount > store.PointsPurchaseLimitSgd - store.PointsSpentThisYear(order.PurchaserEmail))
                        throw ApiError.Bad("326", "Points purchase limit reached");
                    order.Kind = "points";
                    order.Points = ServerStore.ToDouble(package.Points);
                    order.Bonus = ServerStore.ToDouble(package.Bonus);
                }
                store.PaymentOrders.Add(order);
                return new PurchasePointsResponse { PaymentUrl = PageUrl(call, order) };
            });

            Gateway.Odx("getpurchasepointdetails", call =>
            {
                var member = call.RequireMember();
                var input = call.As<PurchasePointDetailRequest>();
                return new PurchasePointDetailResponse
                {
                    PointsPurchaseBalance = member.Points.ToString(CultureInfo.InvariantCulture),
                    LstTransactionDetails = member.PointsPurchases.Skip(Math.Max(input.StartNumber, 0)).Take(Math.Max(input.EndNumber - input.StartNumber, 0)).ToList()
                };
            });

            Gateway.Odx("purchasedpointspdf", call =>
            {
                var input = call.As<PointPurchaseReciptRequest>();
                var order = PaidOrder(store, input.OrderId, call.Member, "points", "tier");
                return new DownloadPdfResponse
                {
                    Base64ReceiptPDF = Receipt.Pdf(new[]
                    {
                        "DALVIREN points purchase receipt", "Order " + order.OrderId, "Date " + order.Created.ToString("yyyy-MM-dd"),
                        "Purchaser " + input.PurchaserName + " <" + order.PurchaserEmail + ">",
                        "Receiver " + input.ReceiverName + " <" + input.ReceiverEmail + ">",
                        "Points " + Invariant(order.Points) + "  Bonus " + Invariant(order.Bonus) + (order.TierCode != null ? "  Tier " + order.TierCode : ""),
                        "Amount SGD " + order.Amount.ToString("N2", CultureInfo.InvariantCulture)
                    })
                };
            });

            Gateway.Odx("maintainupgradetierinfo", call =>
            {
                var member = call.RequireMember();
                var input = call.As<MaintainUpgradeTierRequest>();
                return new MaintainUpgradeTierResponse { ProgrammeCode = TierProgrammeCode, UpgradeTierInfo = store.TierOptions(member, input.Currency) };
            });

            // The terms of points purchase, from the site's content JSON (no language segment for Chinese).
            Func<Call, object> terms = call =>
            {
                var lang = call.Route.TryGetValue("lang", out var value) ? value.ToLowerInvariant() : "zh";
                if (!store.PointsTerms.TryGetValue(lang, out var text) && !store.PointsTerms.TryGetValue("en", out text))
                    throw new ApiError(HttpStatusCode.NotFound, new { errorCode = "404", errorMessage = "No terms" });
                return new PurchaseDalvirenPointJcrNodeResponse { TermsAndConditions = text };
            };
            Gateway.Api("GET", "/{lang}/member/user-profile/jcr:content/content/dalviren-booking-page-user-panel-control.json", terms);
            Gateway.Api("GET", "/member/user-profile/jcr:content/content/dalviren-booking-page-user-panel-control.json", terms);
        }

        static void MapCards(ServerStore store)
        {
            Func<Member, object> cards = member => new CreditCardOutput { CreditCards = member.Cards };

            Gateway.Odx("getmembercard", call =>
            {
                var member = call.RequireMember();
                var input = call.As<CreditCardInput>();
                return string.IsNullOrEmpty(input.CcId) ? cards(member) : new CreditCardOutput { CreditCards = member.Cards.Where(c => c.CcId == input.CcId).ToList() };
            });

            Gateway.Odx("generatetokenizationurl", call =>
            {
                var member = call.RequireMember();
                var input = call.As<AddCreditCardUrlInput>();
                var order = NewOrder(store, input.OrderId, member);
                order.Kind = "tokenization";
                order.PurchaserEmail = input.PayerEmail;
                store.PaymentOrders.Add(order);
                return new AddCreditCardUrlOutput { PaymentUrl = PageUrl(call, order) };
            });

            Gateway.Odx("addmembercard", call =>
            {
                var member = call.RequireMember();
                var input = call.As<AddMemberCardInput>();
                var order = store.OrderById(input.OrderId);
                if (order == null || order.Kind != "tokenization" || order.MemberId != member.MemberId || order.PendingCard == null
                    || !order.TransactionIds.Contains(input.TransactionId))
                    throw ApiError.Bad("340", "No card was entered for this order");
                var card = order.PendingCard;
                card.CcId = "CC" + store.Next();
                card.OpgToken = "TOK" + Guid.NewGuid().ToString("N");
                card.IsDefault = member.Cards.Count == 0;
                member.Cards.Add(card);
                order.PendingCard = null;
                order.Settled = true;
                return cards(member);
            });

            Gateway.Odx("updatemembercard", call =>
            {
                var member = call.RequireMember();
                var input = call.As<UpdateCreditCardInput>();
                var card = member.Cards.FirstOrDefault(c => c.CcId == input.CcId) ?? throw ApiError.Bad("341", "No such card");
                if (input.IsDefault)
                    member.Cards.ForEach(c => c.IsDefault = c == card);
                else
                    card.IsDefault = false;
                return cards(member);
            });

            Gateway.Odx("removemembercard", call =>
            {
                var member = call.RequireMember();
                var input = call.As<RemoveCardInput>();
                var card = member.Cards.FirstOrDefault(c => c.CcId == input.CcId && (string.IsNullOrEmpty(input.PayerId) || c.OpgToken == input.PayerId))
                    ?? throw ApiError.Bad("341", "No such card");
                member.Cards.Remove(card);
                if (card.IsDefault && member.Cards.Count > 0)
                    member.Cards[0].IsDefault = true;
                return cards(member);
            });
        }

        static void MapVouchers(ServerStore store)
        {
            // Buying
            Gateway.Odx("getfeaturedvouchers", call =>
            {
                var input = call.As<BVoucherRequest>();
                var featured = OnSale(store).Where(p => p.Featured && !p.Private).OrderBy(p => p.Sequence).ToList();
                return new BVoucherResponse
                {
                    TotalNumber = featured.Count,
                    LstVoucher = Page(featured, input.StartNumber, input.EndNumber).Select(p => ForSale(call, store, p, input.Currency)).ToList()
                };
            });

            Gateway.Odx("searchvoucher", call =>
            {
                var input = call.As<SearchVoucherRequest>();
                var found = OnSale(store).Where(p => p.Private == input.IsPrivate
                    && (string.IsNullOrEmpty(input.VoucherName) || p.VoucherTitle.IndexOf(input.VoucherName, StringComparison.OrdinalIgnoreCase) >= 0)
                    && (input.VoucherCategory == null || input.VoucherCategory.Count == 0 || input.VoucherCategory.Contains(p.Category))
                    && (input.VoucherProgrammeCode == null || input.VoucherProgrammeCode.Count == 0 || input.VoucherProgrammeCode.Contains(p.VoucherProgrammeCode))
                    && Covered(store, p).Any(property =>
                        (string.IsNullOrEmpty(input.CountryCode) || property.CountryCode == input.CountryCode)
                        && (string.IsNullOrEmpty(input.City) || string.Equals(property.City, input.City, StringComparison.OrdinalIgnoreCase))
                        && (input.PropertyCode == null || input.PropertyCode.Count == 0 || input.PropertyCode.Contains(property.PropertyCode))));
                switch (input.SortBy)
                {
                    case "featured": found = found.OrderByDescending(p => p.Featured).ThenBy(p => p.Sequence); break;
                    case "expiring": found = found.OrderBy(p => p.ExpiryDate, StringComparer.Ordinal); break;
                    case "pricelowtohigh": found = found.OrderBy(p => p.Price); break;
                    case "pricehightolow": found = found.OrderByDescending(p => p.Price); break;
                    case "nameasc": found = found.OrderBy(p => p.VoucherTitle, StringComparer.OrdinalIgnoreCase); break;
                    case "namedesc": found = found.OrderByDescending(p => p.VoucherTitle, StringComparer.OrdinalIgnoreCase); break;
                    default: found = found.OrderByDescending(p => p.PurchaseStartDate, StringComparer.Ordinal); break;
                }
                var list = found.ToList();
                return new SearchVoucherResponse
                {
                    TotalNumber = list.Count,
                    LstVoucher = Page(list, input.StartNumber, input.EndNumber).Select(p => ForSale(call, store, p, input.Currency)).ToList()
                };
            });

            Gateway.Odx("getvouchermetadata", call =>
            {
                var onSale = OnSale(store).Where(p => !p.Private).ToList();
                var properties = onSale.SelectMany(p => Covered(store, p)).Distinct().OrderBy(p => p.PropertyName).ToList();
                return new VoucherMetaDataResponse
                {
                    LstCategories = onSale.Select(p => p.Category).Distinct().ToList(),
                    LstCountries = properties.GroupBy(p => p.CountryCode).Select(g => new VoucherCountry { CountryCode = g.Key, CountryName = g.First().Country }).ToList(),
                    LstCities = properties.Select(p => p.City).Distinct().ToList(),
                    LstProperties = properties.Select(p => new VoucherProperty { PropertyCode = p.PropertyCode, PropertyName = p.PropertyName }).ToList()
                };
            });

            Gateway.Odx("getvoucherdetail", call =>
            {
                var input = call.As<VoucherDetailRequest>();
                var programme = store.ProgrammeByCode(input.VoucherProgrammeCode)
                    ?? throw new ApiError(HttpStatusCode.NotFound, new { errorCode = "404", errorMessage = "No such voucher" });
                return new VoucherDetailResponse
                {
                    Content = new VoucherDetailContent
                    {
                        LstVoucherTabs = new List<VoucherTab>
                        {
                            new VoucherTab { TabID = "1", Description = programme.Description },
                            new VoucherTab { TabID = "2", Description = programme.HowToRedeem },
                            new VoucherTab { TabID = "4", Description = programme.TermsAndConditions }
                        },
                        LstParticipatingProperties = Participating(store, programme),
                        VoucherDetails = new VoucherDetails
                        {
                            ImageThumbnail = Url(call, programme.ImageThumbnail),
                            LstGalleryImages = programme.GalleryImages.Select(i => new BuyVoucherImage { Source = Url(call, i) }).ToList()
                        }
                    }
                };
            });

            Gateway.Odx("reservepurchasevoucher", call =>
            {
                var input = call.As<ReserverVoucherRequest>();
                var buyer = call.Member?.MemberId ?? input.LstVoucher?.FirstOrDefault()?.PurchaserEmail;
                var lines = input.LstVoucher ?? new List<PurchaseVoucher>();
                foreach (var line in lines)
                {
                    var programme = store.ProgrammeByCode(line.VoucherProgrammeCode);
                    var wanted = lines.Where(l => l.VoucherProgrammeCode == line.VoucherProgrammeCode).Sum(l => l.Quantity);
                    line.ErrorCode = null;
                    if (programme == null || !programme.ForSale)
                        line.ErrorCode = "500";
                    else if (string.CompareOrdinal(programme.ExpiryDate, Today) < 0)
                        line.ErrorCode = "331";
                    else if (string.CompareOrdinal(programme.PurchaseEndDate, Today) < 0)
                        line.ErrorCode = "332";
                    else if (programme.Inventory <= 0)
                        line.ErrorCode = "330";
                    else if (wanted > programme.Inventory)
                        line.ErrorCode = "333";
                    else
                    {
                        line.PurchasedQuantity = store.IssuedVouchers.Count(v => v.VoucherProgrammeCode == programme.VoucherProgrammeCode && v.PurchasedBy == buyer);
                        line.VoucherCap = programme.VoucherCap;
                        if (line.PurchasedQuantity + wanted > programme.VoucherCap)
                            line.ErrorCode = "329";
                    }
                }
                if (lines.Count == 0 || lines.Any(l => l.ErrorCode != null))
                    throw new ApiError(HttpStatusCode.BadRequest, new { errorMessage = "Some vouchers cannot be bought", errorPayload = new { vouchers = lines.Where(l => l.ErrorCode != null) } });
                var total = lines.Sum(l => l.Quantity * store.ProgrammeByCode(l.VoucherProgrammeCode).Price);
                if (Math.Abs(total - input.Amount) > 0.005)
                    throw ApiError.Bad("400", "The amount does not match the vouchers' prices");
                var order = NewOrder(store, input.OrderId, call.Member);
                order.Kind = "vouchers";
                order.Amount = total;
                order.PurchaserEmail = call.Member?.Email ?? lines[0].PurchaserEmail;
                order.Vouchers = lines;
                store.PaymentOrders.Add(order);
                return new ReserveVoucherResponse { PaymentUrl = PageUrl(call, order) };
            });

            Gateway.Odx("purchasedvoucherpdf", call =>
            {
                var input = call.As<BVDownloadReceiptRequest>();
                var order = PaidOrder(store, input.OrderId, call.Member, "vouchers");
                var lines = new List<string> { "DALVIREN voucher purchase receipt", "Order " + order.OrderId, "Date " + order.Created.ToString("yyyy-MM-dd"), "Purchaser " + order.PurchaserEmail };
                lines.AddRange(order.Vouchers.Select(v => v.Quantity + " x " + v.VoucherTitle + " at SGD " + v.PurchasePrice.ToString("N2", CultureInfo.InvariantCulture)
                    + (string.IsNullOrEmpty(v.ReceiverEmail) ? "" : " for " + v.ReceiverEmail)));
                lines.Add("Amount SGD " + order.Amount.ToString("N2", CultureInfo.InvariantCulture));
                return new DownloadPdfResponse { Base64ReceiptPDF = Receipt.Pdf(lines) };
            });

            // The member's own vouchers
            Func<Call, Member, object> myVouchers = (call, member) => new
            {
                messageId = call.Str("messageId"),
                memberId = member.MemberId,
                isRWDEnabled = false,
                voucher = store.IssuedVouchers.Where(v => v.MemberId == member.MemberId).Select(v => VoucherJson(store, v)).ToList()
            };

            Gateway.Odx("getmembervouchers", call => myVouchers(call, call.RequireMember()));

            Gateway.Odx("redeemmembervoucher", call =>
            {
                var member = call.RequireMember();
                var voucher = store.VoucherByCode(call.As<VoucherInput>().voucherCode);
                if (voucher == null || voucher.MemberId != member.MemberId)
                    throw ApiError.Bad("337", "Invalid voucher code");
                if (voucher.CurrentStatus != "active")
                    throw ApiError.Bad("331", "The voucher is " + voucher.CurrentStatus);
                if (store.ProgrammeByCode(voucher.VoucherProgrammeCode).VoucherType == "booking")
                    throw ApiError.Bad("338", "The voucher is used when booking a stay");
                voucher.Status = "redeemed";
                voucher.RedemptionDate = Today;
                return myVouchers(call, member);
            });

            Func<Call, object> validate = call =>
            {
                var input = call.As<ValidateVoucherRequest>();
                var voucher = store.VoucherByCode(input.VoucherCode) ?? throw ApiError.Bad("337", "Invalid voucher code");
                return Redeemable(store, voucher, input, call.Member);
            };
            Gateway.Odx("validatevoucher", validate);
            Gateway.Odx("validatevoucherv2", validate);

            Gateway.Odx("linkvoucher", call =>
            {
                var member = call.RequireMember();
                var input = call.As<LinkVoucherRequest>();
                var voucher = store.VoucherByCode(input.VoucherCode) ?? throw ApiError.Bad("337", "Invalid voucher code");
                if (voucher.MemberId != null && voucher.MemberId != member.MemberId)
                    throw ApiError.Bad("336", "The voucher belongs to another member");
                if (voucher.CurrentStatus != "active")
                    throw ApiError.Bad("331", "The voucher is " + voucher.CurrentStatus);
                voucher.MemberId = member.MemberId;
                return new { status = "active", memberId = member.MemberId, voucher = ActiveVouchers(store, member).Select(v => Redeemable(store, v, input, member)).ToList() };
            });

            Gateway.Odx("listofredeemablevoucher", call =>
            {
                var member = call.RequireMember();
                var input = call.As<ListRedeemableVoucherRequest>();
                return new { memberId = member.MemberId, voucher = ActiveVouchers(store, member).Select(v => Redeemable(store, v, input, member)).ToList() };
            });

            // Content read by plain GETs of URLs built from the voucher data
            Gateway.Api("GET", "/content/vouchers/{name}/jcr:content.tidy.2.json", call =>
            {
                var programme = store.VoucherProgrammes.FirstOrDefault(p => p.TncUrl == "content/vouchers/" + call.Route["name"])
                    ?? throw new ApiError(HttpStatusCode.NotFound, new { errorCode = "404", errorMessage = "No such content" });
                return new VoucherInfoModel
                {
                    Content = new Content
                    {
                        ImageInfoV1 = new DftCommonTextBann { ImageUrl = programme.ImageThumbnail },
                        DescriptionInfoV1 = new DftCommon { ContentText = programme.Description },
                        TermsAndConditionsInfoV1 = new DftCommon { ContentText = programme.TermsAndConditions }
                    }
                };
            });

            Gateway.Api("GET", "/apis/hotelgroup/voucher/bookable-properties.json", call =>
            {
                var programme = store.ProgrammeByCode(call.Query("programmeCode"))
                    ?? throw new ApiError(HttpStatusCode.NotFound, new { errorCode = "404", errorMessage = "No such voucher" });
                return new Participate { ParticipatingProperties = Participating(store, programme) };
            });
        }

        static void MapPayments(ServerStore store)
        {
            Gateway.Odx("generatepaymenturl", call =>
            {
                var member = call.RequireMember();
                var input = call.As<PaymentUrlInput>();
                var order = NewOrder(store, input.OrderId, member);
                order.Kind = "reservation";
                order.PurchaserEmail = input.PayerEmail;
                order.Amount = ServerStore.ToDouble(input.Amount);
                order.Currency = input.Currency;
                order.ConfirmationNumbers = input.ConfirmationNumber;
                order.PointsRedeemed = input.PointsRedeemed;
                order.VoucherCode = input.VoucherCode;
                // Nothing left to collect: the order is settled without the payment page.
                order.Paid = order.Amount <= 0;
                store.PaymentOrders.Add(order);
                return new PaymentUrlOutput { MessageId = input.MessageId, MemberId = member.MemberId, OrderId = order.OrderId, PaymentURL = order.Paid ? string.Empty : PageUrl(call, order) };
            });

            Gateway.Odx("processtransaction", call =>
            {
                var input = call.As<TransactionStatusInput>();
                var order = store.OrderById(input.OrderId);
                var status = new TransactionStatusOutput { MessageId = input.MessageId, OrderId = input.OrderId, TransactionId = input.TransactionId, ResponseCode = "-1" };
                if (order == null || order.Kind == "tokenization" || (order.MemberId != null && order.MemberId != call.Member?.MemberId))
                    status.ResponseMsg = "Unknown order";
                else if (!string.IsNullOrEmpty(input.TransactionId) && !order.TransactionIds.Contains(input.TransactionId))
                    status.ResponseMsg = "Unknown transaction";
                else if (!order.Paid)
                    status.ResponseMsg = order.TransactionIds.Count == 0 ? "Payment pending" : "Payment not received";
                else
                {
                    store.Settle(order);
                    status.ResponseCode = "0";
                    status.ResponseMsg = "Approved";
                    status.TransactionId = input.TransactionId ?? order.TransactionIds.LastOrDefault();
                    status.RequestAmount = status.AuthorizedAmount = order.Amount.ToString("0.00", CultureInfo.InvariantCulture);
                    status.RequestCcy = status.AuthorizedCcy = order.Currency ?? "SGD";
                    status.CcType = input.PaymentChannel;
                }
                return status;
            });

            // The gateway's page: a card form for tokenization, a pay button for the rest. Submitting it
            // returns to the app with a transaction id; no money is taken.
            Gateway.Api("GET", "/payment/{orderId}", call => PaymentPage.Show(store.OrderById(call.Route["orderId"]), null));
            Gateway.Api("POST", "/payment/{orderId}", call => PaymentPage.Submit(call, store, store.OrderById(call.Route["orderId"])));
            Gateway.Api("GET", Gateway.OdxBase + "paymentresult", call => PaymentPage.Html("Payment", "<p>Returning to the app.</p>"));
        }

        static PaymentOrder NewOrder(ServerStore store, string orderId, Member member)
        {
            if (string.IsNullOrEmpty(orderId))
                throw ApiError.Bad("400", "An order id is required");
            var existing = store.OrderById(orderId);
            if (existing != null)
            {
                if (existing.Paid || existing.Settled)
                    throw ApiError.Bad("400", "The order exists already");
                store.PaymentOrders.Remove(existing);
            }
            return new PaymentOrder { OrderId = orderId, MemberId = member?.MemberId, Currency = "SGD" };
        }

        static PaymentOrder PaidOrder(ServerStore store, string orderId, Member member, params string[] kinds)
        {
            var order = store.OrderById(orderId);
            if (order == null || !kinds.Contains(order.Kind) || (order.MemberId != null && order.MemberId != member?.MemberId))
                throw ApiError.Bad("404", "No such order");
            if (!order.Settled)
                throw ApiError.Bad("342", "The order is not paid");
            return order;
        }

        static string BaseUrl(Call call) => call.Http.Request.Scheme + "://" + call.Http.Request.Host;

        static string PageUrl(Call call, PaymentOrder order) => BaseUrl(call) + "/payment/" + Uri.EscapeDataString(order.OrderId);

        static string Url(Call call, string path) =>
            string.IsNullOrEmpty(path) || path.StartsWith("http") ? path : BaseUrl(call) + "/" + path.TrimStart('/');

        static IEnumerable<VoucherProgramme> OnSale(ServerStore store) =>
            store.VoucherProgrammes.Where(p => p.ForSale && string.CompareOrdinal(p.PurchaseStartDate ?? "", Today) <= 0 && string.CompareOrdinal(p.PurchaseEndDate, Today) >= 0);

        static IEnumerable<Property> Covered(ServerStore store, VoucherProgramme programme) =>
            programme.ApplicableLevel == "property_specific" ? store.Properties.Where(p => programme.PropertyCodes.Contains(p.PropertyCode)) : store.Properties;

        static List<ParticipatingProperty> Participating(ServerStore store, VoucherProgramme programme) =>
            Covered(store, programme).Select(p => new ParticipatingProperty
            {
                PropertyCode = p.PropertyCode,
                PropertyName = p.PropertyName,
                CityName = p.City,
                CountryName = p.Country,
                RegionName = store.VoucherRegions.TryGetValue(p.CountryCode ?? "", out var region) ? region : null
            }).ToList();

        static BuyVoucher ForSale(Call call, ServerStore store, VoucherProgramme p, string currency)
        {
            var rate = store.SgdRate(currency);
            return new BuyVoucher
            {
                VoucherProgrammeCode = p.VoucherProgrammeCode,
                VoucherTitle = p.VoucherTitle,
                VoucherUrl = BaseUrl(call) + "/vouchers/" + p.VoucherProgrammeCode,
                Category = p.Category,
                Language = call.Str("language"),
                ImageThumbnail = Url(call, p.ImageThumbnail),
                ExpiryDate = p.ExpiryDate,
                PurchaeStartDate = p.PurchaseStartDate,
                PurchaseEndDate = p.PurchaseEndDate,
                Featured = p.Featured,
                Private = p.Private,
                Sequence = p.Sequence,
                Inventory = p.Inventory,
                VoucherCap = p.VoucherCap,
                UrgencyTrigger = p.UrgencyTrigger,
                ApplicableLevel = p.ApplicableLevel,
                CountryCode = p.ApplicableLevel == "property_specific"
                    ? Covered(store, p).GroupBy(x => x.CountryCode).Select(g => new VoucherCountry { CountryCode = g.Key, CountryName = g.First().Country }).ToList()
                    : new List<VoucherCountry>(),
                PropertyCode = p.PropertyCodes,
                UserCountryCode = call.Member?.CountryCode,
                BasePrice = p.BasePrice,
                PromoPrice = p.PromoPrice,
                PreferredCurrencyBasePrice = Math.Round(p.BasePrice * rate, 2),
                PreferredCurrencyPromoPrice = Math.Round(p.PromoPrice * rate, 2)
            };
        }

        static IEnumerable<IssuedVoucher> ActiveVouchers(ServerStore store, Member member) =>
            store.IssuedVouchers.Where(v => v.MemberId == member.MemberId && v.CurrentStatus == "active");

        /// <summary>An issued voucher with its programme's terms, as the member voucher lists read it.</summary>
        static JObject VoucherJson(ServerStore store, IssuedVoucher v)
        {
            var p = store.ProgrammeByCode(v.VoucherProgrammeCode);
            return JObject.FromObject(new
            {
                voucherCode = v.VoucherCode,
                memberId = v.MemberId,
                status = v.CurrentStatus,
                issuedDate = v.IssuedDate,
                expiryDate = v.ExpiryDate,
                redemptionDate = v.RedemptionDate ?? string.Empty,
                voucherProgrammeCode = p.VoucherProgrammeCode,
                voucherTitle = p.VoucherTitle,
                voucherEnTitle = p.VoucherTitle,
                voucherType = p.VoucherType,
                category = p.Category,
                promoCode = p.PromoCode,
                rateCode = p.RateCode,
                tncURL = p.TncUrl,
                propertyCode = p.PropertyCodes,
                voucherAmount = p.VoucherAmount,
                discountPercentage = p.DiscountPercentage,
                maxDiscountedAmount = p.MaxDiscountedAmount,
                minSpent = p.MinSpent,
                minNight = p.MinNight,
                transferable = "N"
            });
        }

        /// <summary>A voucher with what it takes off the amount due of the stay being paid.</summary>
        static JObject Redeemable(ServerStore store, IssuedVoucher v, BaseRedeemVoucherRequest request, Member member)
        {
            var p = store.ProgrammeByCode(v.VoucherProgrammeCode);
            var json = VoucherJson(store, v);
            var due = request.AmountDue;
            var off = p.Category == "cash" ? Math.Min(p.VoucherAmount, due) : due * p.DiscountPercentage / 100;
            if (p.Category != "cash" && p.MaxDiscountedAmount > 0)
                off = Math.Min(off, p.MaxDiscountedAmount);
            off = Math.Round(Math.Max(off, 0), 2);
            json["discountedAmount"] = off;
            json["amountAfterVoucherApplied"] = json["amountAfterVoucherAppliedPrefCurrency"] = Math.Round(due - off, 2);
            json["exchangeRate"] = 1;
            json["minimumPaymentAmount"] = "0";
            json["totalRedeemablePoints"] = member?.Points ?? 0;
            json["displayVoucher"] = (p.Category == "cash" || p.Category == "discount")
                && (p.PropertyCodes.Count == 0 || string.IsNullOrEmpty(request.PropertyCode) || p.PropertyCodes.Contains(request.PropertyCode));
            return json;
        }
    }
}
