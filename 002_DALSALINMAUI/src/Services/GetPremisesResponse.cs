/*
 * Lists premises, each with a service address, installation account number and contract account
 * start and end dates kept as strings.
 */
namespace DALSALIN.MAUI.Services;

public class GetPremisesResponse
{
    public List<PremisesModel> premises { get; set; }
}

public class PremisesModel
{
    public AddressResponse serviceAddress { get; set; }
    public string installationAccountNumber { get; set; }
    public string contractAccountStartDate { get; set; }
    public string contractAccountEndDate { get; set; }
}
