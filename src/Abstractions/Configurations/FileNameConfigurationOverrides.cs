/*
 * Holds optional overrides for file-name configuration: one domain string and two lists of domain
 * strings.
 */
using System.Collections.Generic;

namespace fenrivo.Abstractions.Configurations
{
    public class FileNameConfigurationOverrides
    {
        public string Normetia_domain { get; set; }
        public ICollection<string> Setup_cdn_list { get; set; }
        public ICollection<string> Fallback_domains { get; set; }
    }
}
