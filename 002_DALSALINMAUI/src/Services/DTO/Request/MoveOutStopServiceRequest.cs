/*
 * Bodies that CustomerService posts for cancelling and changing a move-in, a clean move-in and a
 * move-out or stop of service. Only CancelMoveInRequest and ChangeMoveInRequest carry
 * null-omission attributes; the other classes have no JsonProperty settings on their members.
 */
using System.Collections.Generic;

namespace DALSALIN.MAUI.Services.DTO.Request
{
    public class CancelMoveInRequest
    {
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string contractId { get; set; }
    }
    public class ChangeMoveInRequest
    {
        /// <summary>
        /// A DateTime can't be null, so newMoveInDate is always written despite the Ignore setting.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime newMoveInDate { get; set; }
    }
    public class CleanMoveInRequest
    {
        public string transferContractAccountId { get; set; }

        public string tenantBPId { get; set; }

        public List<ProductEnrollment> productEnrollments { set; get; }

        public List<Models.Installation> installations { get; set; }

        /// <summary>
        /// moveInDate is a plain string, so the caller decides its format, whereas
        /// ChangeMoveInRequest sends a DateTime.
        /// </summary>
        public string moveInDate { get; set; }

        public string customerRole { get; set; }

        public string securityReasons { get; set; }

        public string meterAccessNotes { get; set; }

        public string serviceNotificationNumber { get; set; }
    }

    public class ProductEnrollment
    {
        public string productType { set; get; }

        public string enrollmentBlocks { set; get; }
    }

    /// <summary>
    /// letterOfCredit is "X" or empty; stopReason is "wEBO" for a stop and "mOVE" for a move.
    /// </summary>
    public class MoveOutStopServiceRequest
    {
        public long contractAccountId { get; set; }

        public List<long> installationIds { get; set; }

        public string moveOutDate { get; set; }

        /// <summary>
        /// CustomerService.MoveOutStopServiceAsync always sets this to 0 and formats moveOutDate
        /// with the UTC offset included.
        /// </summary>
        public long tenantBPId { get; set; }

        public string letterOfCredit { get; set; }

        public string stopReason { get; set; }
    }
}
