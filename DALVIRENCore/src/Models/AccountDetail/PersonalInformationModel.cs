/*
 * Builds an editable personal-information form state from a user profile and turns it back into
 * the same account-details payload used for contact details. The constructor resolves the stored
 * nationality text to a CountryData entry by code or name, while GetInputObject sends that entry's
 * name back. Fields this form does not edit are copied from the kept profile into the payload.
 * Country of residence is re-resolved to a code on every call.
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
    public class PersonalInformationModel : INotifyPropertyChanged
    {
        private UserProfile _userProfile;

        private string _salutation;
        public string Salutation
        {
            get { return _salutation; }
            set
            {
                if (_salutation != value)
                {
                    _salutation = value;
                    OnPropertyChanged(nameof(Salutation));
                }
            }
        }

        private string _firstName;
        public string FirstName
        {
            get { return _firstName; }
            set
            {
                if (_firstName != value)
                {
                    _firstName = value;
                    OnPropertyChanged(nameof(FirstName));
                }
            }
        }

        private string _lastName;
        public string LastName
        {
            get { return _lastName; }
            set
            {
                if (_lastName != value)
                {
                    _lastName = value;
                    OnPropertyChanged(nameof(LastName));
                }
            }
        }

        private string _datOfBirth;
        public string DatOfBirth
        {
            get { return _datOfBirth; }
            set
            {
                if (_datOfBirth != value)
                {
                    _datOfBirth = value;
                    OnPropertyChanged(nameof(DatOfBirth));
                }
            }
        }

        /// <summary>
        /// Holds the resolved country entry rather than text, so a picker can bind to it; it is
        /// null when the stored nationality matches no entry.
        /// </summary>
        private CountryData _nationality;
        public CountryData Nationality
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

        public event PropertyChangedEventHandler PropertyChanged;

        public PersonalInformationModel(UserProfile userProfile)
        {
            _userProfile = userProfile;
            // Any exception while reading the profile or the country list is swallowed. Fields
            // assigned before the failure keep their values, and the rest stay null.
            try
            {
                // A null or empty salutation becomes an empty string; otherwise it goes through
                // FirstCharToUpper.
                _salutation = string.IsNullOrEmpty(_userProfile?.salutation) ? string.Empty : _userProfile?.salutation?.FirstCharToUpper();
                _firstName = userProfile?.firstName;
                _lastName = userProfile?.lastName;
                _datOfBirth = userProfile?.dob;
                // Matching is tried against both code and name because the stored nationality text
                // may be either form.
                var country = new CommonUtility().GetCountryListData().FirstOrDefault(_countryData => _countryData.code == userProfile.nationality || _countryData.name == userProfile.nationality);
                _nationality = country;
            } catch (Exception) { }
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public AccountDetailsIntput GetInputObject()
        {
            AccountDetailsIntput accountDetailsIntput = new AccountDetailsIntput
            {
                salutation = Salutation,
                firstName = FirstName,
                lastName = LastName,
                dateOfBirth = CommonUtility.GetFormattedDateFromFormattedString(DatOfBirth, "dd/MM/yyyy", "yyyy-MM-dd")
            };
            // Nationality is sent as the country name, whereas country of residence below is sent
            // as a code.
            accountDetailsIntput.nationality = Nationality?.name;
            accountDetailsIntput.displayName = _userProfile?.displayName;
            accountDetailsIntput.companyEmailAddress = _userProfile?.companyEmailAddress;
            accountDetailsIntput.companyName = _userProfile?.companyName;
            accountDetailsIntput.memberId = _userProfile?.memberId;
            // The mobile number is taken from the profile's contactNumber field, not from
            // mobileNumber, and is passed through unchanged.
            accountDetailsIntput.mobileNumber = _userProfile?.contactNumber;
            accountDetailsIntput.euResident = _userProfile?.euResident;
            var country = new CommonUtility().GetCountryListData().FirstOrDefault(_countryData => _countryData.code == _userProfile?.countryOfResidence || _countryData.name == _userProfile?.countryOfResidence);
            // Residence is looked up again by code or name so that either stored form is sent as a
            // code. An unmatched value becomes an empty string rather than null.
            accountDetailsIntput.countryOfResidence = country?.code ?? string.Empty;

            return accountDetailsIntput;
        }
    }
}
