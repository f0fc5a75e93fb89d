/*
 * Builds and holds the app's page-text model from three sources: live server fetches, a local
 * cache entry and a JSON file embedded in the assembly. Server and embedded responses arrive as
 * lists of JSON objects tagged by TemplateName; MapToSitecoreRepoModel routes each object to a
 * model field or a list, then MapFAQContent links FAQ categories, topics and questions by parent
 * ids. GetContentAsync serves the in-memory Content first, then the cached copy, then the embedded
 * file, moving on whenever a copy lacks outage tracker text or has an empty payment arrangement
 * list. Storm text goes to the app-wide App.SitecoreOutageMapItem and a messenger notice rather
 * than Content, and OMS outage text is only returned to the caller.
 */
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Timers;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DALSALIN.MAUI.Messages;
using DALSALIN.MAUI.Models.Sitecore;

namespace DALSALIN.MAUI.Services
{
    /// <summary>
    /// Sitecore  content repository used by the app used when sitecore is offline
    /// </summary>
    public class SitecoreContentService : ISitecoreContentService
    {
        /// <summary>
        /// Resolved from the global service locator in the constructor and handed on to the rest
        /// service created there.
        /// </summary>
        private ICache _cache;
        private ISitecoreRestService _sitecoreRestService;

        /// <summary>
        /// Written by GetContentAsync (also through the cache read in
        /// NoSitecoreDataAlreadyInCache), by a successful server load and by a successful
        /// embedded-file load; it stays null until one of these runs and becomes null again on a
        /// cache miss.
        /// </summary>
        public SiteCoreRepositoryModel Content { get; private set; }

        /// <summary>
        /// Expiry passed to the cache with every stored model.
        /// </summary>
        private TimeSpan _cacheExpiration = TimeSpan.FromDays(5);

        /// <summary>
        /// Only the request provider comes from the caller; the cache is looked up here, so ICache
        /// must be registered in Ioc.Default before this service is built.
        /// </summary>
        public SitecoreContentService(IRequestProvider requestProvider)
        {
            this._cache = CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetService<ICache>();          
            this._sitecoreRestService = new SitecoreRestService(requestProvider, _cache);
 
        }

        /// <summary>
        /// Returns Content as is only when it has non-blank OutageTrackerStatus1Text and at least
        /// one payment arrangement selection; otherwise it tries the cache and then the embedded
        /// file, and can return null if both fail.
        /// </summary>
        public async Task<SiteCoreRepositoryModel> GetContentAsync()
        {
            if (this.Content != null &&  
                !string.IsNullOrWhiteSpace(this.Content.OutageMapItem?.OutageTrackerStatus1Text)  && this.Content.PaymentArrangementItem?.PaymentArrangementSelections?.Count > 0 )
            {
                return this.Content;
            }
            // The cache read replaces Content first, so the later checks test the cached copy; a
            // miss short-circuits to the embedded file. Null selections make the Count comparison
            // false, so a cached copy with a null list is kept while one with an empty list is
            // replaced.
            if (await NoSitecoreDataAlreadyInCache() || string.IsNullOrWhiteSpace(this.Content.OutageMapItem?.OutageTrackerStatus1Text) || this.Content.PaymentArrangementItem?.PaymentArrangementSelections?.Count == 0)
            {
                this.Content = await GenerateStaticSitecoreContentAsync();
                
            }
            return this.Content;
            
        }


        /// <summary>
        /// Fetches the main content, then overlays the outage map and payment arrangement parts
        /// from their own endpoints when those return results, keeping the main response's parts
        /// otherwise. Returns false only when the main fetch yields null; exceptions from the cache
        /// write propagate to the caller.
        /// </summary>
        public async Task<bool> LoadAndStoreServerBasedContentAsync()
        {
            SitecoreDTO siteCoreContentServer = await _sitecoreRestService.GetSitecoreContentFromServerAsync("testid");
            if (siteCoreContentServer != null)
            {

                SiteCoreRepositoryModel siteCoreRepositoryModel;

                siteCoreRepositoryModel = MapToSitecoreRepoModel(siteCoreContentServer);
                SitecoreDTO siteCoreContentServerOutageMap = await _sitecoreRestService.GetSitecoreOutageMapFromServerAsync();
                if (siteCoreContentServerOutageMap != null && siteCoreContentServerOutageMap.Results != null && siteCoreContentServerOutageMap.Results.Count > 0)
                {
                    // Only the outage map part of this second mapping is kept; other templates in
                    // that response are dropped.
                    siteCoreRepositoryModel.OutageMapItem = MapToSitecoreRepoModel(siteCoreContentServerOutageMap).OutageMapItem;

                }
                SitecoreDTO siteCoreContentServerPaymentArrangement = await _sitecoreRestService.GetSitecorePaymentArrangementContentFromServerAsync();
                if (siteCoreContentServerPaymentArrangement != null && siteCoreContentServerPaymentArrangement.Results != null && siteCoreContentServerPaymentArrangement.Results.Count > 0)
                {
                    siteCoreRepositoryModel.PaymentArrangementItem = MapToSitecoreRepoModel(siteCoreContentServerPaymentArrangement).PaymentArrangementItem;

                }
                 
                    // StoreSitecoreContentInCache then rewrites lastUpdated and sets
                    // usesStaticContent to false, so the cached model and Content both end up
                    // flagged false.
                    siteCoreRepositoryModel.usesStaticContent = true;
                siteCoreRepositoryModel.lastUpdated = DateTime.Now;

                //Task is now handling local storage.
                await StoreSitecoreContentInCache(siteCoreRepositoryModel);


                // Content is replaced only after the cache write has completed.
                Content = siteCoreRepositoryModel;
                return true;
            }
            else
            {
                return false;
            }


        }

        /// <summary>
        /// Returns true whenever the outage map request has at least one result, even if none is an
        /// Outage Map item; the parsed item reaches the app through GetSitecoreStormModel's side
        /// effects, and Content is not touched.
        /// </summary>
        public async Task<bool> LoadStormBasedContentAsync()
        {
            try
            {
                SitecoreDTO siteCoreContentServerOutageMap = await _sitecoreRestService.GetSitecoreOutageMapFromServerAsync();
                if (siteCoreContentServerOutageMap?.Results?.Count > 0)
                {
                    GetSitecoreStormModel(siteCoreContentServerOutageMap);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error("Error loading model from static content ", ex, this.GetType(), nameof(LoadStormBasedContentAsync));

            }
            return false;
        }

        /// <summary>
        /// Returns null when the fetch fails or has no results; neither the cache nor Content is
        /// changed here.
        /// </summary>
        public async Task<OmsOutagePageItem>LoadAndStoreOmsOutageContentAsync()
        {
            OmsOutagePageItem omsOutagePage = null;
                SitecoreDTO siteCoreContentServerOmsOutage = await _sitecoreRestService.GetSitecoreOmsOutageFromServerAsync();
                if (siteCoreContentServerOmsOutage != null && siteCoreContentServerOmsOutage.Results != null && siteCoreContentServerOmsOutage.Results.Count > 0)
                {
                omsOutagePage = new OmsOutagePageItem();
                    // The instance created on the line above is replaced by the mapped result,
                    // which is null if mapping throws.
                    omsOutagePage = MapToSitecoreOMSOutageModel(siteCoreContentServerOmsOutage);

                }

            return omsOutagePage;

        }
        /// <summary>
        /// Reads the bundled backup JSON through the same mapper as server data, so it needs the
        /// same TemplateName layout.
        /// </summary>
        public async Task<SiteCoreRepositoryModel> GenerateStaticSitecoreContentAsync()
        {
            try
            {

                // GetManifestResourceStream returns null for a missing resource name, and the
                // StreamReader constructor then throws, which lands in the catch and yields null.
                Stream stream = typeof(SitecoreContentService).GetTypeInfo().Assembly.GetManifestResourceStream("DALSALIN.MAUI.SitecoreContent.SitecoreBackupContent.json");

                SitecoreDTO siteCoreContent = new SitecoreDTO() ;


                SiteCoreRepositoryModel siteCoreRepositoryModel = new SiteCoreRepositoryModel();
                using (var reader = new StreamReader(stream))
                {


                    var json = await reader.ReadToEndAsync();
                    // Null JSON values and properties with no matching member are skipped instead
                    // of failing the read.
                    JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings
                    {
                        NullValueHandling =  NullValueHandling.Ignore, 
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    };
                    siteCoreContent = JsonConvert.DeserializeObject<SitecoreDTO>(json, jsonSerializerSettings);
                     // A null from the mapper makes the next line throw, so a malformed embedded
                     // file also ends in the catch.
                     siteCoreRepositoryModel = MapToSitecoreRepoModel(siteCoreContent);
                    siteCoreRepositoryModel.usesStaticContent = true;
                    siteCoreRepositoryModel.lastUpdated = DateTime.Now;
                }

               
                // Set only on success; on any exception Content keeps its prior value.
                Content = siteCoreRepositoryModel;


                return Content;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error("Error loading model from static content ", ex, this.GetType(), nameof(GenerateStaticSitecoreContentAsync));
                
            }
            return null;
        }


        /// <summary>
        /// Single-page templates overwrite their field, so a later object of the same template
        /// wins, while list templates accumulate; unknown templates are ignored. Any exception,
        /// including a null Results list, is logged and yields null.
        /// </summary>
        private SiteCoreRepositoryModel MapToSitecoreRepoModel(SitecoreDTO data)
        {
            try
            {
                SiteCoreRepositoryModel siteCoreRepositoryModelData = new SiteCoreRepositoryModel();

                // Pre-created so MapFAQContent and the payment arrangement assignment after the
                // loop have an object even when the response has no FAQPage or selection items.
                siteCoreRepositoryModelData.FAQPageItem = new FAQPageItem();
                siteCoreRepositoryModelData.RenewablesItem = new RenewablesItem();
                siteCoreRepositoryModelData.FAQPageItem.MobHelpCenterCategory = new List<MobHelpCenterCategory>();
                siteCoreRepositoryModelData.PaymentArrangementItem = new PaymentArrangementItem();
                List<MobHelpCenterCategory> unsortedHelpCenter = new List<MobHelpCenterCategory>();
                List<MobFAQTopicCategory> unsortedFAQTopic = new List<MobFAQTopicCategory>();
                List<MobFAQuestion> unsortedQuestions = new List<MobFAQuestion>();
                List<PaymentArrangementSelection> paymentArrangementSelections = new List<PaymentArrangementSelection>();
                List<RenewablesItem> renewablesItems = new List<RenewablesItem>();

                foreach (JObject item in data.Results)
                {
                    string templateName = (string)item.SelectToken("TemplateName");
                    switch (templateName)
                    {

                        case "HomePage":
                            string homePageValues = item.ToString();
                            siteCoreRepositoryModelData.HomePageItem = new HomePageItem();
                            siteCoreRepositoryModelData.HomePageItem = JsonConvert.DeserializeObject<HomePageItem>(item.ToString());

                            break;

                        case "StartSvcLandingPage":
                            string startSvcLandingPageValues = item.ToString();
                            siteCoreRepositoryModelData.StartSvcLandingPageItem = new StartSvcLandingPageItem();
                            siteCoreRepositoryModelData.StartSvcLandingPageItem = JsonConvert.DeserializeObject<StartSvcLandingPageItem>(item.ToString());

                            break;

                        case "MobileErrorMessages":
                            string MobileErrorMessagesValues = item.ToString();
                            siteCoreRepositoryModelData.MobileErrorMessagesItem = new MobileErrorMessagesItem();
                            siteCoreRepositoryModelData.MobileErrorMessagesItem = JsonConvert.DeserializeObject<MobileErrorMessagesItem>(item.ToString());

                            break;
                        case "BillingDetailPage":
                            string BillingDetailPageValues = item.ToString();
                            siteCoreRepositoryModelData.BillingDetailPageItem = new BillingDetailPageItem();
                            siteCoreRepositoryModelData.BillingDetailPageItem = JsonConvert.DeserializeObject<BillingDetailPageItem>(item.ToString());

                            break;
               
                        case "ContactUs":
                            string contactUsValues = item.ToString();
                            siteCoreRepositoryModelData.MobContactPageItem = new MobContactPageItem();
                            siteCoreRepositoryModelData.MobContactPageItem = JsonConvert.DeserializeObject<MobContactPageItem>(item.ToString());

                            break;

                        case "FAQPage":
                            string faqPageValues = item.ToString();
                            siteCoreRepositoryModelData.FAQPageItem = JsonConvert.DeserializeObject<FAQPageItem>(item.ToString());

                            break;

                        case "MobHelpCenterCategory":
                            string helpCenterValues = item.ToString();
                            unsortedHelpCenter.Add(JsonConvert.DeserializeObject<MobHelpCenterCategory>(item.ToString()));
                            break;

                        case "MobFAQTopicCategory":
                            string categoryValues = item.ToString();
                            unsortedFAQTopic.Add(JsonConvert.DeserializeObject<MobFAQTopicCategory>(item.ToString()));
                            break;

                        case "MobFAQQuestion":
                        // Both question templates deserialize to the same question type.
                        case "MobFAQQuestionWithLink":
                            string questionValues = item.ToString();
                            unsortedQuestions.Add(JsonConvert.DeserializeObject<MobFAQuestion>(item.ToString()));
                            break;

                        case "Outage Map":

                            string outageMapValues = item.ToString();
                            // Removes anything between angle brackets, shortest match, before
                            // parsing: "<b>Crews</b> on site" becomes "Crews on site". It runs on
                            // the whole serialized object, so every property of this item loses
                            // such text.
                            string cleanedoutageMapValues = Regex.Replace(outageMapValues, @"<.*?>",string.Empty);
                            siteCoreRepositoryModelData.OutageMapItem = JsonConvert.DeserializeObject<OutageMapItem>(cleanedoutageMapValues);
                            break;

                        case "PA Schedule Selector":
                            paymentArrangementSelections.Add(JsonConvert.DeserializeObject<PaymentArrangementSelection>(item.ToString()));
                            break;
                        case "PartialApplication":
                            string partialStartServiceApplicationItemValues = item.ToString();
                            siteCoreRepositoryModelData.PartialStartServiceApplicationItem = new PartialStartServiceApplicationItem();
                            siteCoreRepositoryModelData.PartialStartServiceApplicationItem = JsonConvert.DeserializeObject<PartialStartServiceApplicationItem>(item.ToString());

                            break;
                        case "SSTRenewablesAndDateMobile":
                            siteCoreRepositoryModelData.SSTRenewablesSelection = new SSTRenewablesSelection();
                            siteCoreRepositoryModelData.SSTRenewablesSelection = JsonConvert.DeserializeObject<SSTRenewablesSelection>(item.ToString());

                            break;
                        case "RenewablesItem":
                            renewablesItems.Add(JsonConvert.DeserializeObject<RenewablesItem>(item.ToString()));

                            break;



                        default:
                            break;

                    }
                }
                // Renewable items are attached only when an SSTRenewablesAndDateMobile object was
                // present; otherwise the collected list is dropped.
                if (siteCoreRepositoryModelData.SSTRenewablesSelection != null )
                {
                    siteCoreRepositoryModelData.SSTRenewablesSelection.RenewablesItems = renewablesItems;
                }

                // Runs after the loop because topics and questions can come before or after their
                // parents in Results.
                siteCoreRepositoryModelData.FAQPageItem = MapFAQContent(siteCoreRepositoryModelData.FAQPageItem, unsortedHelpCenter, unsortedFAQTopic, unsortedQuestions);
                // Always assigned, so the list is empty rather than null when no PA Schedule
                // Selector object is present, and GetContentAsync treats that empty list as
                // incomplete content.
                siteCoreRepositoryModelData.PaymentArrangementItem!.PaymentArrangementSelections = paymentArrangementSelections;
                return siteCoreRepositoryModelData;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error("Error mapping JSON to SitecoreRepository Model: ", ex, this.GetType(), nameof(MapToSitecoreRepoModel));
                return null;
            }

        }

        /// <summary>
        /// Returns the first Outage Map item, an empty item when there is none, or null on an
        /// exception; an item with no TemplateName makes Equals throw and so ends in the catch.
        /// </summary>
        public OutageMapItem GetSitecoreStormModel(SitecoreDTO data)
        {
            try
            {
                OutageMapItem outageMapItem = new OutageMapItem();

                foreach (JObject item in data.Results)
                {
                    string templateName = (string)item.SelectToken("TemplateName");
                    if (templateName.Equals("Outage Map"))
                    {

                        outageMapItem = JsonConvert.DeserializeObject<OutageMapItem>(item.ToString());
                        // App-wide copy read elsewhere; it is set only when an Outage Map item is
                        // found.
                        App.SitecoreOutageMapItem = outageMapItem;
                            // Any non-null ShowLandingAlert value, whatever it holds, sends the
                            // Storm message to subscribers.
                            if (outageMapItem.ShowLandingAlert != null)
                            {
                                WeakReferenceMessenger.Default.Send(new SitecoreContentServiceHomePage("Storm"));

                            }

                        return outageMapItem;
                    }
                }

                return outageMapItem; 
            }
            catch (Exception ex)
            {
                App.Telemetry.Error("Error mapping JSON to SitecoreRepository Model: ", ex, this.GetType(), nameof(GetSitecoreStormModel));
                return null;
            }
        }
        /// <summary>
        /// Returns null for null data or Results, or on an exception; otherwise the first Text
        /// item, or a default item when none matches.
        /// </summary>
        private OmsOutagePageItem? MapToSitecoreOMSOutageModel(SitecoreDTO data)
        {

            try
            {
                if(data != null && data.Results != null)
                {
                    OmsOutagePageItem omsModel = new OmsOutagePageItem();
                    // These values survive only when no Text item exists; a matched Text item
                    // replaces the whole object with its deserialized values.
                    omsModel.usesStaticContent = false;
                    omsModel.lastUpdated = DateTime.Now;

                    foreach (JObject item in data.Results)
                    {
                        string templateName = (string)item.SelectToken("TemplateName");
                        if (templateName.Equals("Text"))
                        {

                            string outageOmsValues = item.ToString();
                            omsModel = JsonConvert.DeserializeObject<OmsOutagePageItem>(item.ToString());
                            break;
                        }
                    }


                    return omsModel;
                }else
                {
                    return null;
                }
                
            }
            catch (Exception ex)
            {
                App.Telemetry.Error("Error mapping JSON to SitecoreRepository Model: ", ex, this.GetType(), nameof(MapToSitecoreOMSOutageModel));
                return null;
            }

        }
        /// <summary>
        /// Builds a three-level tree by id: category A, topic B with ParentID A and a question with
        /// ParentID B give A.MobFAQTopicCategory = [B] and B.MobFAQuestion = [question]. Cost grows
        /// as categories times topics times questions.
        /// </summary>
        FAQPageItem MapFAQContent(FAQPageItem fAQPageItemData, List<MobHelpCenterCategory> unsortedHelpCenter ,List<MobFAQTopicCategory> unsortedFAQTopic, List<MobFAQuestion> unsortedQuestions)
        {
            fAQPageItemData.MobHelpCenterCategory = new List<MobHelpCenterCategory>();
            foreach(MobHelpCenterCategory category in unsortedHelpCenter)
            {
                category.MobFAQTopicCategory = new List<MobFAQTopicCategory>();
                foreach (MobFAQTopicCategory topic in unsortedFAQTopic)
                {
                    // Each topic's question list is rebuilt on every category pass; every pass
                    // gives the same list.
                    topic.MobFAQuestion = new List<MobFAQuestion>();
                    foreach(MobFAQuestion question in unsortedQuestions)
                    {
                        if(question.ParentID == topic.ItemID)
                        {
                            topic.MobFAQuestion.Add(question);
                        }
                    }
                    // A topic whose ParentID matches no category, or a question whose ParentID
                    // matches no topic, is left out of the tree; order follows the input lists.
                    if(topic.ParentID == category.ItemID)
                    {
                        category.MobFAQTopicCategory.Add(topic);
                    }
                }

                fAQPageItemData.MobHelpCenterCategory.Add(category);
            }

            return fAQPageItemData;

        }

        /// <summary>
        /// Stamps the model with the current time and usesStaticContent false, changing the
        /// caller's object, then stores it under the global cache key; returns true once the insert
        /// has completed.
        /// </summary>
        public async Task<bool> StoreSitecoreContentInCache(SiteCoreRepositoryModel model )
        {
            model.lastUpdated = DateTime.Now;
            model.usesStaticContent = false;
            await _cache.InsertObject<SiteCoreRepositoryModel>(GlobalSetting.Instance.SitecoreLocalCacheKey, model, _cacheExpiration);
            return true;
        }



        /// <summary>
        /// Side effect: replaces Content with the cached value, or with null on a miss, before
        /// GetContentAsync decides whether to fall back.
        /// </summary>
        private async Task<bool> NoSitecoreDataAlreadyInCache()
        {
            this.Content = await _cache.GetObject<SiteCoreRepositoryModel>(GlobalSetting.Instance.SitecoreLocalCacheKey);
            return this.Content == null;
        }
    }
}
