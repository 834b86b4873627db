/*
 * Carries plus-plan details for JSON; Newtonsoft attributes map Referer, PlanId and PlanIds to the
 * keys ref, plan_id and plan_ids.
 */
using Newtonsoft.Json;

#nullable enable

namespace fenrivo.Abstractions.Plans
{
    public class PlusPlanDetailsDto
    {
        /// <summary>
        /// The #region directive below does not detach this attribute, so it still applies to
        /// Referer.
        /// </summary>
        [JsonProperty(PropertyName = "ref")]
        #region public Properties
        public string Referer { get; }
        [JsonProperty(PropertyName = "plan_id")]
        public string PlanId { get; }
        [JsonProperty(PropertyName = "plan_ids")]
        public string PlanIds { get; }
        /// <summary>
        /// Has no JsonProperty attribute, so Newtonsoft uses the property name Currency as its key.
        /// </summary>
        public string Currency { get; }

        #endregion


        #region Constructors
        /// <summary>
        /// All four values are stored as given, with no null or format checks.
        /// </summary>
        public PlusPlanDetailsDto(string referer, string planId, string planIds, string currency)
        {
            Referer = referer;
            PlanId = planId;
            PlanIds = planIds;
            Currency = currency;
        }
        #endregion
    }
}
