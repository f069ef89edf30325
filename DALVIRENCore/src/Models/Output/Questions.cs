/*
 * Models for acknowledgement questions. Questions reads up to ten question texts from JSON, and
 * DalvirenQuestion holds one question along with the user's answer.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class Questions
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        /// <summary>
        /// The JSON keys question1 to question10 map to fields that are numbered in the same order.
        /// A key that is missing leaves its field null.
        /// </summary>
        [JsonProperty("question1")]
        public string AcknowledgementQuestion1 { get; set; }

        [JsonProperty("question2")]
        public string AcknowledgementQuestion2 { get; set; }

        [JsonProperty("question3")]
        public string AcknowledgementQuestion3 { get; set; }

        [JsonProperty("question4")]
        public string AcknowledgementQuestion4 { get; set; }

        [JsonProperty("question5")]
        public string AcknowledgementQuestion5 { get; set; }

        [JsonProperty("question6")]
        public string AcknowledgementQuestion6 { get; set; }

        [JsonProperty("question7")]
        public string AcknowledgementQuestion7 { get; set; }

        [JsonProperty("question8")]
        public string AcknowledgementQuestion8 { get; set; }

        [JsonProperty("question9")]
        public string AcknowledgementQuestion9 { get; set; }

        [JsonProperty("question10")]
        public string AcknowledgementQuestion10 { get; set; }
    }

    /// <summary>
    /// This has no JsonProperty attributes, so its properties match JSON by their own names. Answer
    /// holds a yes/no flag, while SelectedAnswer holds a free-form chosen value.
    /// </summary>
    public class DalvirenQuestion
    {
        public string QuestionId { get; set; }

        public string QuestionText { get; set; }

        public bool Answer { get; set; }

        public string SelectedAnswer { get; set; }
    }
}
