/*
 * Converts microservice API responses into the legacy model types used elsewhere: device locations
 * into usage points, statements, payments, bill pay data, security questions, addresses and
 * account details.
 */
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services;

namespace DALSALIN.MAUI.Interfaces
{
    public interface IMicroAPIToLegacyMapper
    {
        List<LegacyUsagePoint> MapDeviceLocationsToUsagePoints(List<DeviceLocation> deviceLocations);

        SecurityQuestionsLegacyResponse MapSecurityQuestionsToLegacySecurityQuestion(SecurityQuestionsResponse securityQuestions);

        string TranslateMicroAPIsAddressToLegacyAddress(AddressInfo addressInfo);

        /// <summary>
        /// Maps a service type string to an integer meter type code.
        /// </summary>
        int MapMeterType(string serviceType);

        BillPay MapBillPayResponseToBillPay(string accountNumber, BillPayMicro resposne);

        List<Statement> MapStatementMSToStatement(List<StatementMS> lstStatementHistory);

        List<Payment> MapPaymentMSToPayment(List<PaymentMS> lstPaymentHistory);

        AccountsResponse MapAccountMicroResponseToMapAccountResponse(AccountMicroResponse accountMicroResponses);

        AccountInfo MapAccountDetailMicroToMapAccountDetailLegacy(DALSALIN.MAUI.Models.Account.AccountInfoMicro accountInfoMicro);

    }
}
