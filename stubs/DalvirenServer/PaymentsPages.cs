// Stand-in for the payment gateway's page (card entry for tokenization, pay button for orders; it
// takes no money) and for the PDF receipts of points and voucher purchases.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using DALVIREN.Core.Models.Output;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;

namespace DalvirenServer
{
    public static class PaymentPage
    {
        public static string Html(string title, string body) =>
            "<!DOCTYPE html><html><head><meta name=\"viewport\" content=\"width=device-width\"><title>" + title + "</title></head><body><h1>"
            + title + "</h1>" + body + "</body></html>";

        public static object Show(PaymentOrder order, string error, int status = 200)
        {
            if (order == null)
                return Results.Content(Html("Payment", "<p>No such order.</p>"), "text/html", Encoding.UTF8, 404);
            var action = "/payment/" + Uri.EscapeDataString(order.OrderId);
            var message = error == null ? "" : "<p class=\"error\">" + WebUtility.HtmlEncode(error) + "</p>";
            string body;
            if (order.Kind == "tokenization")
                body = message + "<form method=\"post\" action=\"" + action + "\">"
                    + "<label>Card number <input name=\"card_number\" inputmode=\"numeric\"></label>"
                    + "<label>Expiry (MM/YY) <input name=\"expiry\"></label>"
                    + "<label>Name on card <input name=\"holder_name\"></label>"
                    + "<button type=\"submit\">Save card</button></form>";
            else if (order.Settled)
                body = "<p>Order " + WebUtility.HtmlEncode(order.OrderId) + " is paid.</p>";
            else
                body = message + "<p>Order " + WebUtility.HtmlEncode(order.OrderId) + ": " + WebUtility.HtmlEncode(order.Currency) + " "
                    + order.Amount.ToString("N2", CultureInfo.InvariantCulture) + "</p>"
                    + "<form method=\"post\" action=\"" + action + "\"><button type=\"submit\">Pay</button></form>";
            return Results.Content(Html(order.Kind == "tokenization" ? "Add a card" : "Payment", body), "text/html", Encoding.UTF8, status);
        }

        /// <summary>
        /// The page's form sent back: keeps the card entered (tokenization) or notes the attempt, then
        /// returns to the app with a transaction id. The order stays unpaid.
        /// </summary>
        public static object Submit(Call call, ServerStore store, PaymentOrder order)
        {
            if (order == null || order.Settled)
                return Show(order, null);
            var form = QueryHelpers.ParseQuery(call.Raw ?? "");
            Func<string, string> field = name => form.TryGetValue(name, out var value) ? value.ToString() : "";
            if (order.Kind == "tokenization")
            {
                var number = new string(field("card_number").Where(char.IsDigit).ToArray());
                var expiry = Expiry(field("expiry"));
                var holder = field("holder_name").Trim();
                if (number.Length < 13 || number.Length > 19 || !Luhn(number))
                    return Show(order, "The card number is not valid.", 400);
                if (expiry == null)
                    return Show(order, "The expiry date is not valid.", 400);
                if (holder.Length == 0)
                    return Show(order, "Enter the name on the card.", 400);
                order.PendingCard = new CreditCard
                {
                    CcNumber = number.Substring(0, 6) + new string('X', number.Length - 10) + number.Substring(number.Length - 4),
                    CcType = CardType(number),
                    CcExpiryDate = expiry,
                    CcHolderName = holder,
                    MerchantId = "DALVIREN"
                };
            }
            var transactionId = "TX" + store.Next();
            order.TransactionIds.Add(transactionId);
            return Results.Redirect(call.Http.Request.Scheme + "://" + call.Http.Request.Host + Gateway.OdxBase + "paymentresult?transaction_id=" + transactionId);
        }

        /// <summary>"MM/YY" or "MM/YYYY" not in the past, as "MM/YYYY"; null otherwise.</summary>
        static string Expiry(string text)
        {
            var parts = (text ?? "").Trim().Split('/');
            if (parts.Length != 2 || !int.TryParse(parts[0], out var month) || !int.TryParse(parts[1], out var year) || month < 1 || month > 12)
                return null;
            year = year < 100 ? 2000 + year : year;
            return new DateTime(year, month, 1).AddMonths(1) <= DateTime.Today ? null : month.ToString("00") + "/" + year;
        }

        static bool Luhn(string digits)
        {
            int sum = 0;
            for (int i = 0; i < digits.Length; i++)
            {
                var d = digits[digits.Length - 1 - i] - '0';
                sum += i % 2 == 1 ? (d * 2 > 9 ? d * 2 - 9 : d * 2) : d;
            }
            return sum % 10 == 0;
        }

        static string CardType(string number)
        {
            // The same codes the properties list as the cards they take.
            if (number.StartsWith("4")) return "VISA";
            if (number[0] == '5' || number.StartsWith("2")) return "MASTERCARD";
            if (number.StartsWith("34") || number.StartsWith("37")) return "AMEX";
            if (number.StartsWith("62")) return "UNIONPAY";
            if (number.StartsWith("35")) return "JCB";
            if (number.StartsWith("36") || number.StartsWith("30")) return "DINERS";
            return "OTHERS";
        }
    }

    public static class Receipt
    {
        /// <summary>A one-page PDF with the lines in Helvetica, as base64.</summary>
        public static string Pdf(IEnumerable<string> lines)
        {
            var text = new StringBuilder("BT /F1 12 Tf 50 790 Td 18 TL\n");
            foreach (var line in lines)
                text.Append('(').Append((line ?? "").Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '\n");
            text.Append("ET");
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
                "<< /Length " + Encoding.Latin1.GetByteCount(text.ToString()) + " >>\nstream\n" + text + "\nendstream"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(Encoding.Latin1.GetByteCount(pdf.ToString()));
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            var xref = Encoding.Latin1.GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (var offset in offsets)
                pdf.Append(offset.ToString("0000000000")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Convert.ToBase64String(Encoding.Latin1.GetBytes(pdf.ToString()));
        }
    }
}
