/*
 * Turns a user profile, a member dashboard JSON string and the dashboard copy into ready-to-show
 * text for the account page. The constructor does all the work. It sets the name, company flag and
 * membership number, then deserializes the JSON. Only when a memberDashboard is present does it
 * format points, dates, the progress ratio and the tier messages. Tier-dependent logic reads
 * CardType, which is worked out from _tierCode on each read, so that code is stored before any
 * tier branch runs. The constructor also clears NextTierText on the LangDashboard it is given for
 * Platinum and Diamond, which changes the caller's copy object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Extensions;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.DataModel
{
    public class AccountPageDataModel
    {
        //Personal Details
        private CopyWrite.LangDashboard _language;
        
        public string Name { get; private set; }
        public string TierName { get; private set; }
        public string MembershipNumber { get; private set; }
        public string MembershipStartDate { get; private set; }
        //Tier
        public string DALVIRENPoints { get; private set; }
        public string NextTierPoints { get; private set; }
        public string SpentPoints { get; private set; }
        public string ExpiryDate { get; private set; }
        /// <summary>
        /// Worked out on every read from _tierCode, with no cached value.
        /// </summary>
        public UserCardType CardType
        {
            get => CommonUtility.GetCardTypeFromString(_tierCode);
        }

        public string TotalSpentFormatterCaption { get; private set; }
        public ExpiringPoint EarliestExpiringPoint { get; private set; }
        public bool IsTierExpiring { get; private set; }
        public string CalculatedNeedToSpentPoints { get; private set; }
        public double DashBoredProgress { get; private set; }
        public string ByDateToExpiryTier { get; private set; }
        public string SpendPointsToUnlockTier { get; set; }
        public string SpendPointsToUnlockTierNew { get; set; }
        //ProfileImage
        public byte[] ProfileImageData { get; private set; }
        /// <summary>
        /// Starts empty so CardType has a string to work from when the JSON has no dashboard.
        /// </summary>
        private string _tierCode = string.Empty;

        public AccountPageDataModel(UserProfile user, string strMemberInfoJSON, CopyWrite.LangDashboard langDashboard)
        {


            // A missing name becomes empty, but the separating space stays. With lastName null,
            // "Ann" gives "Ann ".
            Name = $"{user.firstName??string.Empty} {user.lastName??string.Empty}";
            CompanyRepresentative = user.IsCompanyRepresentative;
            MembershipNumber = $"{langDashboard.Dashboard_member_account_classic_membership_number} {user.memberId ?? string.Empty}";
            _language = langDashboard;

            // Malformed JSON makes DeserializeObject throw, and nothing here catches it, so the
            // exception leaves the constructor.
            var output = JsonConvert.DeserializeObject<MemberDashboardOutput>(strMemberInfoJSON);
            // Without a dashboard, only the name, membership number and company flag are set.
            // Every other output keeps its default.
            if (output != null && output.memberDashboard != null)
            {
                MemberDashboard memberDashboard = output.memberDashboard;

                // When GetFirstItem yields null, an empty instance is used instead, so the reads
                // below get default values.
                MemberPointsandTier memberPoints = memberDashboard.memberPointsandTier.GetFirstItem() ?? new MemberPointsandTier();
                Preference preference = memberDashboard.preference.GetFirstItem() ?? new Preference();
               
                List<ExpiringPoint> expiryPointDetails = output.memberDashboard.expiringPoints;
                string spaceString = string.Empty;
                preference.currency = preference.currency.ValidateString("CNY");
                // "N0" rounds to a whole number and groups digits with CommonUtility.USCulture,
                // whatever the app language.
                DALVIRENPoints = memberPoints.points.ToString("N0", CommonUtility.USCulture);
                // The currency is joined straight to the number with no space. For example, "CNY"
                // and 5000 give "CNY5,000".
                NextTierPoints = string.Empty + preference.currency + memberPoints.nextTierAmount.ToString("N0", CommonUtility.USCulture);
                SpentPoints = memberPoints.currentSpend.ToString("N0", CommonUtility.USCulture);
                
                
                // ZH and JA use the same date patterns. Only ZH leaves spaceString empty, so later
                // texts join words with no gap. Every other language puts a single space between
                // them.
                if (CopyWriteHelper.Instance().CurrentLanguage == "ZH")
                {
                    ExpiryDate = CommonUtility.GetFormattedDate(memberPoints.tierExpiryDate, "yyyy年MMM");
                    MembershipStartDate = $"{langDashboard.Dashboard_member_account_classic_member_since} {CommonUtility.GetFormattedDate(user.joinDate, "yyyy'年'MM'月'dd'日'")}";
                }
                else if (CopyWriteHelper.Instance().CurrentLanguage == "JA")
                {
                    spaceString = " ";
                    ExpiryDate = CommonUtility.GetFormattedDate(memberPoints.tierExpiryDate, "yyyy年MMM");
                    MembershipStartDate = $"{langDashboard.Dashboard_member_account_classic_member_since} {CommonUtility.GetFormattedDate(user.joinDate, "yyyy'年'MM'月'dd'日'")}";
                }
                else if (CopyWriteHelper.Instance().CurrentLanguage == "FR")
                {
                    spaceString = " ";
                    ExpiryDate = CommonUtility.GetFormattedDate(memberPoints.tierExpiryDate, "MMM yyyy");
                    MembershipStartDate = $"{langDashboard.Dashboard_member_account_classic_member_since} {CommonUtility.GetFormattedDate(user.joinDate, "dd MMM yyyy")}" ;
                }
                else if (CopyWriteHelper.Instance().CurrentLanguage == "KO")
                {
                    spaceString = " ";

                    ExpiryDate = CommonUtility.GetFormattedDate(memberPoints.tierExpiryDate, "yyyy년M월 ");
                    MembershipStartDate = $"{langDashboard.Dashboard_member_account_classic_member_since} {CommonUtility.GetFormattedDate(user.joinDate, "yyyy'년'MM'월'dd'일'")}";
                }
                else if (CopyWriteHelper.Instance().CurrentLanguage == "ID")
                {
                    spaceString = " ";
                    
                    ExpiryDate = CommonUtility.GetFormattedDate(memberPoints.tierExpiryDate, "MMM yyyy ");
                    MembershipStartDate = $"{langDashboard.Dashboard_member_account_classic_member_since} {CommonUtility.GetFormattedDate(user.joinDate, "dd MMM yyyy")}";
                }
                else
                {
                    spaceString = " ";
                    ExpiryDate = CommonUtility.GetFormattedDate(memberPoints.tierExpiryDate, "MMM yyyy");
                    MembershipStartDate = $"{langDashboard.Dashboard_member_account_classic_member_since} {CommonUtility.GetFormattedDate(user.joinDate, "MMM dd, yyyy")}";
                }
                // Must come before the first CardType read just below. Moving it later would make
                // every tier branch work from an empty code.
                _tierCode = memberPoints.tierCode;
                EarliestExpiringPoint = GetEarliestExpiringPoint(expiryPointDetails);
                TotalSpentFormatterCaption = string.Format("{0} ({1})", langDashboard.Dashboard_member_account_classic_total_spent, preference.currency ?? "CNY");
                // For Classic and Diamond, CanCardExpire is false, so the date is never checked.
                IsTierExpiring = CanCardExpire && CheckTierExpiry(memberPoints.tierExpiryDate);
                MaintainTierAmount = memberPoints.MaintainTierAmount;
                // The amount shown is the spend to the next tier, except for Platinum, which shows
                // the amount needed to keep the tier.
                double CalculatedPoints = memberPoints.spendToNextTier;
                if (CardType == UserCardType.Diamond)
                {
                    NextTierPoints = string.Empty;
                    // This writes into the caller's LangDashboard, so the cleared text persists
                    // after construction.
                    langDashboard.NextTierText = string.Empty;
                    SpendPointsToUnlockTier = langDashboard.Account_view_congrats_on_diamond_tier;
                }
                else if (CardType == UserCardType.Platinum)
                {
                    NextTierPoints = string.Empty;
                    langDashboard.NextTierText = string.Empty;
                    CalculatedPoints = memberPoints.MaintainTierAmount;
                    SpendPointsToUnlockTier = langDashboard.Account_view_spend_currency_to_maintain_platinum_tier.Replace("##DATE##", ExpiryDate);
                }
                else
                {
                    // ##DATE## and ##TIER_TYPE## are filled here. ##CURRENCY## is filled further
                    // down, once CalculatedNeedToSpentPoints exists.
                    SpendPointsToUnlockTier = langDashboard.Account_view_spend_currency_to_unlock_tier.Replace("##DATE##", ExpiryDate);
                    SpendPointsToUnlockTier = SpendPointsToUnlockTier.Replace("##TIER_TYPE##", GetLanguageTierMember(CommonUtility.GetUpdatedTier(CardType)));
                }
                
                string tierNamePointComponent = CardType == UserCardType.Platinum ? langDashboard.ToMaintainText : langDashboard.ToUnlockText;

                CalculatedNeedToSpentPoints = string.Empty + preference.currency + CalculatedPoints.ToString("N0", CommonUtility.USCulture);
                // Builds two lines. The first is the by-text and the expiry date, and the second
                // is the to-unlock or to-maintain text and a tier name. GetLanguageTier has no
                // Diamond case, so that name is empty when the tier returned is Diamond.
                ByDateToExpiryTier = $"{langDashboard.ByText}{spaceString}{ExpiryDate}\n{tierNamePointComponent}{spaceString}{GetLanguageTier(CommonUtility.GetUpdatedTier(CardType))}";

                // Clamps to the range 0 to 100 and writes the result back into memberPoints. Then
                // 150 becomes 1.0, -5 becomes 0, and 45 becomes 0.45.
                if (memberPoints.percentageCompletion < 0)
                {
                    memberPoints.percentageCompletion = 0;
                }
                if (memberPoints.percentageCompletion >= 100)
                {
                    memberPoints.percentageCompletion = 100;
                }
                DashBoredProgress = memberPoints.percentageCompletion / 100d;

                TierName = GetCardNameFromLanguage(langDashboard, CardType);
                // Runs after all three branches, so any ##CURRENCY## in whichever message was
                // chosen gets the amount with its currency prefix.
                SpendPointsToUnlockTier = SpendPointsToUnlockTier.Replace("##CURRENCY##", CalculatedNeedToSpentPoints);

                // A second message set with one text per tier. Only ##DATE## is filled in it.
                switch(CardType)
                {
                    case UserCardType.Classic:
                        SpendPointsToUnlockTierNew = langDashboard.Account_spend_points_to_unlock_silver_tier;
                        break;
                    case UserCardType.Silver:
                        SpendPointsToUnlockTierNew = langDashboard.Account_spend_points_to_unlock_gold_tier;
                        break;
                    case UserCardType.Gold:
                        SpendPointsToUnlockTierNew = langDashboard.Account_spend_points_to_unlock_platinum_tier;
                        break;
                    case UserCardType.Platinum:
                        SpendPointsToUnlockTierNew = langDashboard.Account_view_spend_currency_to_maintain_platinum_tier;
                        break;
                    case UserCardType.Diamond:
                        SpendPointsToUnlockTierNew = langDashboard.Account_view_congrats_on_diamond_tier;
                        break;
                    default:
                        break;
                }
                SpendPointsToUnlockTierNew = SpendPointsToUnlockTierNew.Replace("##DATE##", ExpiryDate);
            }
        }

        /// <summary>
        /// Keeps only the entries whose date is at most six months from now, past dates included,
        /// and sorts them ascending. It then groups them by month number and keeps the first group.
        /// GroupBy keeps first-seen order, so that is the earliest month. The result is the last
        /// entry of that group, with its points overwritten by the group total. For example, 100
        /// and 50 in one month and 30 the next month give the second entry with 150. An empty or
        /// null list gives null, and an exception is logged and also gives null.
        /// </summary>
        private ExpiringPoint GetEarliestExpiringPoint(List<ExpiringPoint> lstExpiryPoint)
        {
            try
            {
                var nextSixMonthsDate = DateTime.Now.AddMonths(6);

                var lstExpiringPoints = lstExpiryPoint?.FindAll(expPoint => CommonUtility.GetDateFromString(expPoint.expiringDate) <= nextSixMonthsDate)
                               .OrderBy(expPoint => CommonUtility.GetDateFromString(expPoint.expiringDate)).ToList();
                if (lstExpiringPoints != null && lstExpiringPoints.Count > 0)
                {
                    var groupedExpiryPoint = lstExpiringPoints.GroupBy(point => CommonUtility.GetDateFromString(point.expiringDate).Month).ToList();
                    if (groupedExpiryPoint != null && groupedExpiryPoint.Count > 0)
                    {
                        lstExpiringPoints = groupedExpiryPoint[0].ToList();
                    }
                }

                ExpiringPoint expiringPoint = null;
                double points = 0;
                if (lstExpiringPoints != null)
                {
                    foreach (var point in lstExpiringPoints)
                    {
                        expiringPoint = point;
                        points += expiringPoint.points;
                    }

                }

                if (expiringPoint != null)
                {
                    expiringPoint.points = points;
                }


                return expiringPoint;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "GetEarliestExpiringPoint");
            }

            return null;
        }

        /// <summary>
        /// True only when the string parses with CommonUtility.CultureInfo and the date is no more
        /// than 90 days from now, past dates included. Unparseable text gives false.
        /// </summary>
        public bool CheckTierExpiry(string dateString)
        {
            bool result = false;
            var date = new DateTime();
            var endDate = DateTime.Now.AddDays(90);
            if (DateTime.TryParse(dateString, CommonUtility.CultureInfo, DateTimeStyles.None, out date))
            {
                result = date <= endDate;
            }
            return result;
        }

        /// <summary>
        /// Joins seven parts with single spaces into one sentence. It names the current tier, not
        /// the next one, and uses _language, so it needs the constructor to have run.
        /// </summary>
        private string GetFormatterText(double calculatedPoints, Preference preference)
        {
            string tierNamePointComponent = CardType == UserCardType.Platinum ? _language.ToMaintainText : _language.ToUnlockText;
            return string.Format("{0} {1}{2} {3} {4} {5} {6}", _language.SpendText, preference.currency, calculatedPoints.ToString("N0", CommonUtility.USCulture), _language.ByText, ExpiryDate, tierNamePointComponent, GetLanguageTier(CardType));
        }

        /// <summary>
        /// Has no Diamond case, so Diamond and any unlisted tier give an empty string.
        /// </summary>
        public string GetLanguageTier(UserCardType cardType)
        {
            string _lblTierName = string.Empty;
            switch (cardType)
            {
                case UserCardType.Classic:
                    _lblTierName = _language.ClassicTierText;
                    break;
                case UserCardType.Silver:
                    _lblTierName = _language.SilverTierText;
                    break;
                case UserCardType.Gold:
                    _lblTierName = _language.GoldTierText;
                    break;
                case UserCardType.Platinum:
                    _lblTierName = _language.PlatinumTierText;
                    break;
                default:
                    break;
            }
            return _lblTierName;
        }

        /// <summary>
        /// Same mapping as GetCardNameFromLanguage, but it reads _language and includes Diamond.
        /// </summary>
        public string GetLanguageTierMember(UserCardType cardType)
        {
            string _lblTierName = string.Empty;
            switch (cardType)
            {
                case UserCardType.Classic:
                    _lblTierName = _language.Dashboard_Classic;
                    break;
                case UserCardType.Silver:
                    _lblTierName = _language.Dashboard_Silver;
                    break;
                case UserCardType.Gold:
                    _lblTierName = _language.Dashboard_Gold;
                    break;
                case UserCardType.Platinum:
                    _lblTierName = _language.Dashboard_Platinum;
                    break;
                case UserCardType.Diamond:
                    _lblTierName = _language.Account_view_diamond_tier;
                    break;
                default:
                    break;
            }
            return _lblTierName;
        }

        /// <summary>
        /// Reads from the model passed in rather than _language. An unlisted tier gives an empty
        /// string.
        /// </summary>
        public string GetCardNameFromLanguage(CopyWrite.LangDashboard language, UserCardType cardType)
        {
            switch (cardType)
            {
                case UserCardType.Classic:
                    return language.Dashboard_Classic;
                case UserCardType.Silver:
                    return language.Dashboard_Silver;
                case UserCardType.Gold:
                    return language.Dashboard_Gold;
                case UserCardType.Platinum:
                    return language.Dashboard_Platinum;
                case UserCardType.Diamond:
                    return language.Account_view_diamond_tier;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Set from the profile in the constructor, and returned by IsCompanyRepresentative.
        /// </summary>
        public bool CompanyRepresentative { get; set; }

        /// <summary>
        /// Copied from the dashboard's tier data. For Platinum, it is also the amount shown in
        /// CalculatedNeedToSpentPoints.
        /// </summary>
        public double MaintainTierAmount { get; set; }

        public bool IsCompanyRepresentative()
        {
            return CompanyRepresentative;
        }

        /// <summary>
        /// Only Silver, Gold and Platinum can expire, so only they go through CheckTierExpiry.
        /// </summary>
        public bool CanCardExpire => CardType != UserCardType.Classic && CardType != UserCardType.Diamond;
    }
}
