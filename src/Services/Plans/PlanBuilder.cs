/*
 * Turns a PlusPlan and an UpgradeReferencePoint into a PlusPlanDetailsDto by looking each one up
 * in fixed string maps. It can also encode that DTO as Base64 of its UTF-8 JSON.
 * BuildBase64SerializedDto calls BuildDto, so both produce the same field values, and the class
 * keeps no mutable state.
 */
using fenrivo.Abstractions.Plans;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static fenrivo.Abstractions.Plans.PlusPlan;
using static fenrivo.Abstractions.Plans.UpgradeReferencePoint;

namespace fenrivo.Services.Plans
{
    /// <summary>
    /// Provides static methods to build DTOs of <see cref="PlusPlanDetailsDto"/>.
    /// </summary>
    public static class PlanBuilder
    {

        private static IReadOnlyDictionary<PlusPlan, string> _planMap { get; } = new Dictionary<PlusPlan, string>
        {
            [Josh3y] = "josh_3y",
            [y12005] = "y12005",
            [m12005] = "m12005"
        };
        private static IReadOnlyDictionary<UpgradeReferencePoint, string> _refMap { get; } = new Dictionary<UpgradeReferencePoint, string>
        {
            [CancelMarketing] = "cancel_screen"
        };
        /// <summary>
        /// This is recomputed on each access and lists every mapped plan ID, separated by single
        /// spaces, whichever plan is chosen.
        /// </summary>
        private static string _planIds => string.Join(" ", _planMap.Values);
        private const string RefererPrefix = "install_mini_v2_";
        private const string DefaultCurrency = "USD";

        /// <summary>
        /// Builds a DTO of <see cref="PlusPlanDetailsDto"/> with the specified parameters.
        /// </summary>
        public static PlusPlanDetailsDto BuildDto(PlusPlan plan, UpgradeReferencePoint reference)
        {
            // Only CancelMarketing is mapped, giving the suffix "cancel_screen"; any other
            // reference point yields "unknown".
            var refSuffix = _refMap.TryGetValue(reference, out var mappedRef) ? mappedRef : "unknown";
            var referer = $"{RefererPrefix}_{refSuffix}";
            // A plan missing from _planMap gives an empty plan ID instead of throwing.
            var planId = _planMap.TryGetValue(plan, out var mappedPlanId) ? mappedPlanId : "";
            return new PlusPlanDetailsDto(
                referer: referer,
                planId: planId,
                planIds: _planIds,
                currency: DefaultCurrency);
        }

        /// <summary>
        /// Builds a DTO with <see cref="BuildDto"/> and returns a base-64 serialized string of it.
        /// </summary>
        public static string BuildBase64SerializedDto(PlusPlan plan, UpgradeReferencePoint reference)
        {
            var dto = BuildDto(
                plan: plan,
                reference: reference);
            var serializedDto = JsonConvert.SerializeObject(dto);
            // The JSON is encoded as UTF-8 before Base64, so non-ASCII characters survive decoding
            // on the other side.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(serializedDto));
        }
    }
}
