/*
 * Holds a link to an insert document returned by the service.
 */
namespace DALSALIN.MAUI.Services
{
	public class InsertDocumentLinkResponse
	{
		public string insertDocumentLink { get; set; }
	}
}
