/*
 * Wraps a single statement detail.
 */
using DALSALIN.MAUI.Models;
namespace DALSALIN.MAUI.Services
{
    public class StatementDetailResponse
    {
        public StatementDetail statementDetail { get; set; }
    }
}
