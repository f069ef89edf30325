/*
 * Lists payment card networks. The last four members are aliases that share an earlier member's
 * value.
 */
using DALVIREN.Core.Models;
using DALVIREN.Core.Services;

namespace ConsoleApp
{
    public enum CardType
    {
        Amex,
        Jcb,
        MasterCard,
        Visa,
        ChinaUnionPay,
        DinnersClub,
        Maestro,
        CarteBlanche,
        Discover,
        /// <summary>
        /// Aliases compare equal to their targets: AmericanExpress == Amex holds.
        /// </summary>
        AmericanExpress = Amex,
        JCB = Jcb,
        UnionPay = ChinaUnionPay,
        Diners = DinnersClub
    }
}
