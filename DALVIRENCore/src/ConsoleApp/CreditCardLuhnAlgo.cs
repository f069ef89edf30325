/*
 * IsValid strips spaces and dashes, then requires the digits to match the pattern that GetPattern
 * picks for the brand, and only then runs the Luhn sum.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace ConsoleApp
{
    /// <summary>
    /// Checks a card number against the number pattern of its brand and the Luhn checksum.
    /// </summary>
    public static class CreditCardLuhnAlgo
    {
        public static bool IsValid(string cardNumber, CardType cardType)
        {
            // A null number becomes empty text, which fails every pattern, so IsValid returns
            // false instead of throwing.
            string number = (cardNumber ?? string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty);
            if (!Regex.IsMatch(number, GetPattern(cardType)))
                return false;
            int sum = 0;
            bool doubleDigit = false;
            // The pattern check has already limited the text to ASCII digits, so c - '0' is always
            // 0 to 9. Working from the right, every second digit is doubled. For 4111 1111 1111
            // 1111, the eight undoubled ones give 8, the seven doubled ones give 14 and the
            // doubled 4 gives 8, for a total of 30, which is valid.
            foreach (char c in number.Reverse())
            {
                int digit = c - '0';
                if (doubleDigit)
                {
                    digit *= 2;
                    // Subtracting 9 equals adding the two digits of the product, e.g. 7 doubles to
                    // 14, which becomes 5.
                    if (digit > 9)
                        digit -= 9;
                }
                sum += digit;
                doubleDigit = !doubleDigit;
            }
            return sum % 10 == 0;
        }

        static string GetPattern(CardType cardType)
        {
            switch (cardType)
            {
                case CardType.Amex:
                    return "^3[47][0-9]{13}$";
                case CardType.Jcb:
                    return "^35[0-9]{14}$";
                case CardType.MasterCard:
                    return "^(5[1-5][0-9]{14}|2[2-7][0-9]{14})$";
                case CardType.Visa:
                    // Accepts 13, 16 or 19 digits that start with 4.
                    return "^4[0-9]{12}([0-9]{3}){0,2}$";
                case CardType.ChinaUnionPay:
                    return "^62[0-9]{14,17}$";
                case CardType.DinnersClub:
                    return "^3(0[0-5]|[68][0-9])[0-9]{11,16}$";
                case CardType.Maestro:
                    return "^(5[06-9]|6[0-9])[0-9]{10,17}$";
                case CardType.CarteBlanche:
                    return "^30[0-5][0-9]{11}$";
                case CardType.Discover:
                    return "^6(011|5[0-9]{2})[0-9]{12}$";
                default:
                    // Any other CardType value only needs 12 to 19 digits, with any prefix.
                    return "^[0-9]{12,19}$";
            }
        }
    }
}
