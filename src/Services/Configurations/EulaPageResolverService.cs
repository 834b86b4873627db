/*
 * Chooses which page objects the agreement flow shows. A lazily created shared instance hands out
 * three kinds of page: a terms page picked by the forced consent-screen number read from
 * Conf.Instance, a EULA page built with four fixed plus-item texts, and a separate EULA-terms
 * page. Every call builds a new page around the handler passed in. Nothing is cached except the
 * instance and the plus-item list.
 */
using System.Collections.Generic;
using System.Linq;
using fenrivo.Abstractions;
using fenrivo.Abstractions.Models;
using fenrivo.Properties;
using fenrivo.Views;
using fenrivo.Views.Agreement;
using fenrivo.Views.Base;
using fenrivo.Views.Eula;

namespace fenrivo.Services.Configurations
{
    public class EulaPageResolverService
    {
        private static readonly object _instanceLock = new object();
        private static EulaPageResolverService _instance { get; set; }

        private static IReadOnlyList<PlusItemData> ProductPlusItems { get; } = new List<PlusItemData>
        {
            new PlusItemData(Resources.plus_text_shared_1),
            new PlusItemData(Resources.plus_text_shared_2),
            new PlusItemData(Resources.plus_text_shared_3),
            new PlusItemData(Resources.plus_text_shared_4)
        };

        /// <summary>
        /// Double-checked locking. The outer null test skips the lock once the instance exists, and
        /// the inner test stops two threads that both saw null from each building an instance.
        /// </summary>
        public static EulaPageResolverService Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_instanceLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new EulaPageResolverService();
                        }
                    }
                }

                return _instance;
            }
        }

        public TermsDisplayPageBase GetTermsDisplayPage(ITermsHandler uiProxy)
        {
            // The numbers 1 to 11 each pick a page. The numbers 8, 9, 10 and 11 reuse the pages
            // for 3, 4, 5 and 1 with isFullFlow set to true, and 2, 6 and 7 take no flag. A null
            // value, or any other number such as 0 or 12, falls through to the shared default
            // page.
            if (Conf.Instance.Force_consent_screen != null)
            {
                switch (Conf.Instance.Force_consent_screen)
                {
                    case 1:
                        return new AgreePageCs1(uiProxy, isFullFlow: false);
                    case 2:
                        return new AgreePageCs2(uiProxy);
                    case 3:
                        return new AgreePageCs3(uiProxy, isFullFlow: false);
                    case 4:
                        return new AgreePageCs4(uiProxy, isFullFlow: false);
                    case 5:
                        return new AgreePageCs5(uiProxy, isFullFlow: false);
                    case 6:
                        return new AgreePageCs6(uiProxy);
                    case 7:
                        return new AgreePageCs7(uiProxy);
                    case 8:
                        return new AgreePageCs3(uiProxy, isFullFlow: true);
                    case 9:
                        return new AgreePageCs4(uiProxy, isFullFlow: true);
                    case 10:
                        return new AgreePageCs5(uiProxy, isFullFlow: true);
                    case 11:
                        return new AgreePageCs1(uiProxy, isFullFlow: true);
                }
            }

            return new AgreePageSharedV2(uiProxy);
        }

        public EulaDisplayPageBase GetEulaDisplayPage(IEulaHandler uiProxy)
        {
            // ToList hands each page its own copy of the static list, so one page changing its
            // list does not affect the others.
            return new EulaPageSharedV2(uiProxy, ProductPlusItems.ToList());
        }
        
        public TermsDisplayPageBase GetEulaTermsDisplayPage(ITermsHandler uiProxy)
        {
            return new EulaTermsPage(uiProxy);
        }
    }
}
