using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Account;
using DALSALIN.MAUI.Providers;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.Helpers
{
    /// <summary>
    /// Sends an interaction record through the customer service. The reason id and the note come
    /// from the Constants.InteractionRecord members named like the interaction type, unless the
    /// record brings its own CodeGroup or Note; the tokens fill the note's placeholders in order.
    /// </summary>
    public class InteractionRecord : IInteractionRecord
    {
        private readonly ICustomerService customerService;
        private readonly ICredentialsService credentialsService;

        public InteractionRecord(ICustomerService customerService, ICredentialsService credentialsService)
        {
            this.customerService = customerService;
            this.credentialsService = credentialsService;
        }

        public async Task<CustomerInteractionResponse> CreateAsync(AccountInteractionRecord data)
        {
            string type = data.InteractionType.ToString();
            string noteTemplate = ConstantFor(typeof(Constants.InteractionRecord.Notes), type);

            var request = new CreateCustomerInteractionRequest
            {
                BusinessPartnerId = data.BusinessPartnerId ?? credentialsService.BPID,
                PremiseId = data.PremiseId,
                BusinessAgreementId = data.BusinessAgreementId,
                ReasonId = data.CodeGroup ?? ConstantFor(typeof(Constants.InteractionRecord.ReasonIds), type),
                Channel = Constants.InteractionRecord.Channels.Mobile,
                Description = data.Description,
                Note = data.Note ?? (noteTemplate == null ? null : string.Format(noteTemplate, data.Tokens?.Values.ToArray<object>() ?? Array.Empty<object>())),
                InteractionDateTime = DateTime.Now.ToString(Constants.DateTimeFormatInteractionRecord, CultureInfo.InvariantCulture)
            };

            return await customerService.CreateCustomerInteractionAsync(request);
        }

        private static string ConstantFor(Type holder, string name) => holder.GetField(name)?.GetRawConstantValue() as string;
    }
}
