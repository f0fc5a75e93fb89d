/*
 * Wraps a list of StatementMS entries under the name history.
 */
using DALSALIN.MAUI.Models;

namespace DALSALIN.MAUI.Services.DTO.Response
{
    public class StatementHistoryResponse
    {
        public List<StatementMS> history { get; set; }
    }
}
