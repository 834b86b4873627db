/*
 * Checks that BuildDto maps a plan and a reference point to a referer, a plan id, a
 * space-separated plan id list and a currency. It also checks that the base64 form decodes to the
 * same JSON as the DTO serialized directly.
 */
using System;
using System.Text;
using fenrivo.Abstractions.Plans;
using fenrivo.Services.Plans;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace fenrivo.Tests
{
    public class PlanBuilderTests
    {
        [Fact]
        public void DtoCarriesRefererPlanAndCurrencyAndItsBase64DecodesToTheSameJson()
        {
            var dto = PlanBuilder.BuildDto(PlusPlan.Josh3y, UpgradeReferencePoint.CancelMarketing);
            var json = JObject.Parse(JsonConvert.SerializeObject(dto));

            Assert.Equal("install_mini_v2__cancel_screen", (string)json["ref"]);
            Assert.Equal("josh_3y", (string)json["plan_id"]);
            Assert.Equal("josh_3y y12005 m12005", (string)json["plan_ids"]);
            Assert.Equal("USD", (string)json["Currency"]);

            string base64 = PlanBuilder.BuildBase64SerializedDto(PlusPlan.Josh3y, UpgradeReferencePoint.CancelMarketing);
            Assert.Equal(JsonConvert.SerializeObject(dto), Encoding.UTF8.GetString(Convert.FromBase64String(base64)));
        }

        [Fact]
        public void UnmappedReferenceFallsBackToUnknown()
        {
            // 99 is no defined member, so the referer falls back to the unknown suffix while the
            // plan id still follows the plan.
            var dto = PlanBuilder.BuildDto(PlusPlan.m12005, (UpgradeReferencePoint)99);

            Assert.Equal("install_mini_v2__unknown", dto.Referer);
            Assert.Equal("m12005", dto.PlanId);
        }
    }
}
