/*
 * Builds an editable contact-details form state from a user profile and turns it back into an
 * account-details update payload. The constructor reads the profile once and sets the backing
 * fields directly, so no change notifications fire during construction. The setters raise
 * PropertyChanged only when the value actually differs. GetInputObject merges the edited contact
 * fields with the unedited identity fields still taken from the kept profile, so both models in
 * this area produce the same payload type.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using DALVIREN.Core.Helpers;
using DALVIREN.Core;
using DALVIREN.iOS.Helper;

namespace DALVIREN.Core.Models.AccountDetail
{
    public class ContactDetailsModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Kept so GetInputObject can copy the fields this form does not edit (name, date of birth,
        /// company details) back into the payload unchanged.
        /// </summary>
        private UserProfile _userProfile;

        private string _contactNumberCode;
        public string ContactNumberCode
        {
            get { return _contactNumberCode; }
            set
            {
                if (_contactNumberCode != value)
                {
                    _contactNumberCode = value;
                    OnPropertyChanged(nameof(ContactNumberCode));
                }
            }
        }

        private string _contactNumber;
        public string ContactNumber
        {
            get { return _contactNumber; }
            set
            {
                if (_contactNumber != value)
                {
                    _contactNumber = value;
                    OnPropertyChanged(nameof(ContactNumber));
                }
            }
        }

        private string _email;
        public string Email
        {
            get { return _email; }
            set
            {
                if (_email != value)
                {
                    _email = value;
                    OnPropertyChanged(nameof(Email));
                }
            }
        }

        private string _nationality;
        public string Nationality
        {
            get { return _nationality; }
            set
            {
                if (_nationality != value)
                {
                    _nationality = value;
                    OnPropertyChanged(nameof(Nationality));
                }
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification; it is neither bound for updates nor
        /// validated here.
        /// </summary>
        public string EUResident { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public ContactDetailsModel(UserProfile userProfile)
        {
            _userProfile = userProfile;
            // The stored number packs the dialling code and the local number as "code|number", so
            // "+44|7700900" gives ContactNumberCode "+44" and ContactNumber "7700900".
            var number_components = userProfile?.mobileNumber?.Split("|");
            // Any other shape, such as no separator or "+44|77|00" with three parts, leaves both
            // fields null rather than guessing a split.
            if (number_components != null && number_components.Length == 2)
            {
                _contactNumberCode = number_components[0];
                _contactNumber = number_components[1];
            }

            _email = userProfile?.email;
            _nationality = userProfile?.countryOfResidence;
            // An empty string stands in for a missing flag, so the ?? "no" fallback in
            // GetInputObject only applies if the property is later set to null.
            EUResident = userProfile?.euResident ?? string.Empty;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public AccountDetailsIntput GetInputObject()
        {
            // Concatenation treats null parts as empty, so a profile whose number could not be
            // split is sent back as "|".
            AccountDetailsIntput accountDetailsIntput = new AccountDetailsIntput
            {
                mobileNumber = ContactNumberCode + "|" + ContactNumber
            };
            // Nationality may hold either a country name or a code, so either match is accepted;
            // the payload always carries the code, or null when nothing matches.
            var country = new CommonUtility().GetCountryListData().FirstOrDefault(_countryData => _countryData.name == Nationality || _countryData.code == Nationality);
            accountDetailsIntput.countryOfResidence = country?.code;
            accountDetailsIntput.salutation = _userProfile?.salutation;
            accountDetailsIntput.firstName = _userProfile?.firstName;
            accountDetailsIntput.lastName = _userProfile?.lastName;
            accountDetailsIntput.dateOfBirth = _userProfile?.dob;
            accountDetailsIntput.nationality = _userProfile?.nationality;
            accountDetailsIntput.displayName = _userProfile?.displayName;
            accountDetailsIntput.companyEmailAddress = _userProfile?.companyEmailAddress;
            accountDetailsIntput.companyName = _userProfile?.companyName;
            accountDetailsIntput.memberId = _userProfile?.memberId;
            accountDetailsIntput.euResident = EUResident ?? "no";

            return accountDetailsIntput;
        }
    }
}
