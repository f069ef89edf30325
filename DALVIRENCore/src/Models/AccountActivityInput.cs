/*
 * Holds the string fields for an account activity request: message and member ids, a filter, a
 * start and end page, and a language.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models
{
    public class AccountActivityInput
    {
        public string messageId { get; set; }
        public string memberId { get; set; }
        public string filter { get; set; }
        public string startPage { get; set; }
        public string endPage { get; set; }
        public string language { get; set; }
    }
}
