/*
 * Reply holding the member's reported defects; the list is null when memberDefects is absent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class MemberReportDetectOutput
    {
        [JsonProperty("memberDefects")]
        public List<MemberDefect> MemberDefects { get; set; }
    }
}
