/*
 * A renewable choice held by a draft: its type, blocks and blocks text as strings, plus whether
 * its terms were accepted.
 */
namespace DALSALIN.MAUI.Models
{
    public class DraftApplicationRenewable
    {
        public string RenewableType { get; set; }

        public string RenewableBlocks { get; set; }

        public string RenewableBlocksText  { get; set; }

        public bool RenewableTandCAccepted { get; set; }
    }
}
