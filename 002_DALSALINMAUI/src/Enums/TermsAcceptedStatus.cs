/*
 * Terms acceptance states numbered from one, so an unset zero matches no member. EnumMember fixes
 * each serialized name.
 */
using System.Runtime.Serialization;

namespace DALSALIN.MAUI.Enums
{
    public enum TermsAcceptedStatus
    {
        [EnumMember(Value = "Pending")]
        Pending = 1,

        [EnumMember(Value = "Resent")]
        Resent = 2,

        [EnumMember(Value = "Accepted")]
        Accepted = 3,

        [EnumMember(Value = "NotApplicable")]
        NotApplicable = 4
    }
}
