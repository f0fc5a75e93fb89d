/*
 * Wraps the list of ContractItem entries, which is null until set.
 */
namespace DALSALIN.MAUI.Services.DTO.Response
{
    public class GetAccountContractsResponse
    {
        public List<ContractItem> contractItems { get; set; }
    }
}
