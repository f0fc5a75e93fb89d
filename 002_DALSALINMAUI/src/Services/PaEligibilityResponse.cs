/*
 * Payment arrangement eligibility: status, plan type, frequency, reason, permitted installment
 * count and proposed installments with due dates.
 */
namespace DALSALIN.MAUI.Services;

public class PAEligibilityResponse
{
    /// <summary>
    /// At construction installments is always null, so this starts it empty. It stays empty when
    /// the payload omits the field.
    /// </summary>
    public PAEligibilityResponse()
    {
        if (installments == null)
        {
            installments = new();
        }
    }

    public string status { get; set; }
    public string installmentPlanType { get; set; }
    public string frequency { get; set; }
    public string eligibility { get; set; }
    public string reasonCode { get; set; }
    public string reason { get; set; }
    public int numberOfInstallmentPermitted { get; set; }
    public List<InstallmentResponse> installments { get; set; }
}

public class InstallmentResponse
{
    public string payment { get; set; }
    public DateTime dueDate { get; set; }
}
