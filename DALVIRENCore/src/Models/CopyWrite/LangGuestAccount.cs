/*
 * Holds the guest home, guest reservation and join now texts as public fields rather than
 * properties. Newtonsoft.Json binds public fields by name as well, so each field name must match
 * its key exactly. LangGuestTabPage reads several of the same Guest_reservation keys under
 * descriptive names.
 */
using DALVIREN.Core.Models.CopyWriteModels;

namespace DALVIREN.Core.Models.CopyWrite
{
    public class LangGuestAccount : LangModel
    {
        public string Guest_home_book_place_placeholder;
        public string Guest_home_book_title;
        public string Guest_reservation_detail;
        public string Guest_reservation_have_account;
        public string Guest_reservation_join;
        public string Guest_reservation_sign_in;
        public string Guest_reservation_title;
        public string Guest_tab1;
        public string Guest_tab2;
        public string Guest_tab3;
        public string Join_now_alredy;
        public string Join_now_button;
        public string Join_now_description;
        public string Join_now_sign;
        public string Join_now_title;
    }
}
