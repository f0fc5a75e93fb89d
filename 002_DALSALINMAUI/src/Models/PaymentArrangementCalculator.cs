/*
 * Builds and rebalances payment installment plans. CreateArrangements sets a first installment of
 * half the amount due, six days out. It then spreads the other half over dates spaced
 * (int)arrangementType days apart, ending on the next bill due date. ReCalculateDueAmount takes a
 * plan whose amounts the user changed, checks it against the previous plan kept in Installments,
 * and spreads what remains over the installments after the first changed one. Both calls replace
 * Installments, so each recalculation compares against the last plan stored there.
 */
using DALSALIN.MAUI.Exceptions;
using DALSALIN.MAUI.Resx;

namespace DALSALIN.MAUI.Models
{
    public class PaymentArrangementCalculator : IPaymentArrangementCalculator
    {
        private const int SubsctractOneDay = -1;
        private const int FirstInstallmentDaysAhead = 6;
        public const int Zero = 0;

        /// <summary>
        /// The baseline for ReCalculateDueAmount: a copy of the last plan's list, whose Installment
        /// objects are shared with that plan.
        /// </summary>
        public List<Installment> Installments { get; set; }

        public PaymentArrangementCalculator()
        {
            Installments = new List<Installment>();
        }

        public ArrangementDetails CreateArrangements(double amountDue, DateTime nextBillDueDate, ArrangementType arrangementType)
        {
            return CreateArrangement(amountDue, nextBillDueDate, arrangementType);
        }

        /// <summary>
        /// Finds the first index where the edited amount differs from the baseline, keeps the
        /// amounts up to and including that index, and divides what is left of the baseline total
        /// over the later installments. Example: baseline 50, 25, 25 (total 100); changing index 1
        /// to 30 leaves 100 - 80 = 20 for index 2, giving 50, 30, 20. If no amount differs, only
        /// the baseline is reset. The edited plan must have at least as many installments as the
        /// baseline.
        /// </summary>
        public ArrangementDetails ReCalculateDueAmount(ArrangementDetails arrangementDetail)
        {
            int counter = 0;
            List<double> Amounts =  new List<double>();
            double leftOverDueAmount = 0;
            double amountDue= Math.Round(Installments.Sum(x => x.AmountDue), 2);
            int totalInstallmentCount = Installments.Count;
            foreach (var item in Installments)
            {
                if(item.AmountDue != arrangementDetail.Installments[counter].AmountDue)
                {
                    double amount = Math.Round(arrangementDetail.Installments.Take(counter + 1).Sum(inst => inst.AmountDue), 2);
                    leftOverDueAmount = Math.Round(amountDue - amount, 2);

                    // Index 0 must be at least half the baseline total and at most the whole
                    // total. With a total of 100, a first installment of 40 throws.
                    CheckForFirstInstallmentRules(arrangementDetail, counter);

                    // Rejects an edit whose running sum exceeds the baseline total, such as 50 +
                    // 60 against 100.
                    if (amountDue < amount)
                    {
                        throw new SumOfInstallmentsMoreThanAmountDueException(AppResources.TotalofAllCannotExceedText);
                    }
                    
                    int numberOfRestOfInstallments = totalInstallmentCount - (counter + 1);
                    // DivideAmountEqually returns the largest share first; sorting ascending puts
                    // the larger shares on the later installments.
                    Amounts = DivideAmountEqually(leftOverDueAmount, numberOfRestOfInstallments);
                    Amounts.Sort();
                    break;
                }
                counter++;
            }
           
            UpdateCalculatedAmountDueForEachSubsequentInstallmentEvenly(arrangementDetail, counter, Amounts, leftOverDueAmount);
            Installments.Clear();
            Installments = new List<Installment>(arrangementDetail.Installments);
            return arrangementDetail;
        }

        /// <summary>
        /// Writes the amounts in order to the installments after counter. When the changed
        /// installment was the last one, the leftover goes to the installment before it instead:
        /// with baseline 50, 25, 25 and the last changed to 20, 5 is left, so index 1 becomes 30.
        /// </summary>
        private void UpdateCalculatedAmountDueForEachSubsequentInstallmentEvenly(ArrangementDetails arrangementDetail, int counter, List<double> amounts, double leftOverDueAmount)
        {
            if (amounts.Count > Zero)
            {
                var amountCount = Zero;
                for (int index = counter + 1; index < arrangementDetail.Installments.Count; index++)
                {
                    arrangementDetail.Installments[index].AmountDue = amounts[amountCount];
                    amountCount++;
                }
            }
            else if (amounts.Count == Zero && counter > Zero && counter == Installments.Count - 1)
            {
                var lastInstallment = arrangementDetail.Installments[counter - 1];
                Math.Round(lastInstallment.AmountDue = lastInstallment.AmountDue + leftOverDueAmount, 2);
            }
        }

        private void CheckForFirstInstallmentRules(ArrangementDetails arrangementDetail, int counter)
        {
            if (counter == Zero)
            {
                var firstInstallment = Installments.Sum(x => x.AmountDue) / 2;
                if (arrangementDetail.Installments[Zero].AmountDue < firstInstallment)
                {
                    throw new FirstInstallmentLessThanFiftyPercentException(AppResources.PaymentIncreasingErrorText);
                }

                if (arrangementDetail.Installments[Zero].AmountDue > Installments.Sum(x => x.AmountDue))
                {
                    throw new SumOfInstallmentsMoreThanAmountDueException(AppResources.TotalofAllCannotExceedText);
                }
            }
        }

        /// <summary>
        /// Example with a 14-day interval and the bill due 35 days from now: 30 days / 14 rounds to
        /// 2, which gives dates at days 20 and 34. Day 34 falls before the bill date, so day 35 is
        /// added, for 3 installments after the first. When nextBillDueDate has already passed there
        /// are no dates, and the lone first installment is set to the full amount.
        /// </summary>
        private ArrangementDetails CreateArrangement(double amountDue, DateTime nextBillDueDate, ArrangementType arrangementType)
        {
            ArrangementDetails details = new ArrangementDetails();
            var firstInstallment = CalculateFirstInstallment(amountDue);
            int numberOfInstallments = CalculateNumerOfInstallments(nextBillDueDate, arrangementType);
            List<DateTime> installmentDates = GeneratenInstallmentDueDates(DateTime.Parse(firstInstallment.DueDate), nextBillDueDate, numberOfInstallments, arrangementType);
           
            if (installmentDates.Count > Zero)
            {
                var date1 = installmentDates.Last();
                var date2 = nextBillDueDate;
                if (date1.Date != date2.Date)
                {
                    if (date1.Date < date2.Date)
                    {
                        installmentDates.Add(nextBillDueDate);
                        numberOfInstallments++;
                    }
                }
            }

            // Only amountDue minus the first installment is divided, one share per remaining date.
            var installmentAmounts = DivideAmountEqually(amountDue - firstInstallment.AmountDue, numberOfInstallments);
            
            details.ArrangementType = arrangementType.ToString();
            details.Installments = GenerateInstallments(firstInstallment, installmentDates, installmentAmounts);

            if (details.Installments.Count == 1)
            {
                details.Installments.FirstOrDefault().AmountDue = amountDue;
            }
            Installments = new List<Installment>(details.Installments);
            return details;
        }

        private List<Installment> GenerateInstallments(Installment firstInstallment, List<DateTime> installmentDates, List<double> installmentAmounts)
        {
            var installments = new List<Installment>();
            installments.Add(firstInstallment);
            for (int index = Zero; index <= installmentAmounts.Count - 1; index++)
            {
                installments.Add(new Installment
                {
                    DueDate = installmentDates[index].ToString(),
                    AmountDue = installmentAmounts[index],
                }); 
            }
            return installments;
        }

        private Installment CalculateFirstInstallment(double amountDue)
        {
            var firstInstallmentAmount = amountDue / 2;
            firstInstallmentAmount = Math.Round(firstInstallmentAmount, 2);
            var dueDate = DateTime.Now.AddDays(FirstInstallmentDaysAhead);
            return new Installment { DueDate = dueDate.ToString(), AmountDue = firstInstallmentAmount };
        }

        /// <summary>
        /// Takes the days from five days after now to lastInstallmentDate, divides them by the
        /// interval, and rounds half away from zero, so 2.5 becomes 3. A date that has already
        /// passed gives 0.
        /// </summary>
        private int CalculateNumerOfInstallments(DateTime lastInstallmentDate, ArrangementType arrangementType)
        {
            var numberOfPayments = 0;
            if (lastInstallmentDate < DateTime.Now)
            {
                return numberOfPayments;
            }
            numberOfPayments = Convert.ToInt32((lastInstallmentDate - DateTime.Now.AddDays(5)).TotalDays);
            return (int)Math.Round((double)numberOfPayments / (int)arrangementType, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Steps forward from the first due date by the interval. If the last step overshoots
        /// lastInstallmentDate, it is pulled back to that date. With interval 14, first due on day
        /// 6 and the bill on day 40, the dates are days 20, 34 and 48, and 48 becomes 40.
        /// </summary>
        private List<DateTime> GeneratenInstallmentDueDates(DateTime firstInstallmentPaymentDueDate, DateTime lastInstallmentDate, int numberOfInstallments, ArrangementType arrangementType)
        {
            List<DateTime> installmentDueDates = new List<DateTime>();
            for (int index = 1; index <= numberOfInstallments; index++)
            {
                installmentDueDates.Add(firstInstallmentPaymentDueDate.AddDays((int)arrangementType * index));
            }

            if (installmentDueDates.Count > Zero)
            {
                if (DateTime.Compare(lastInstallmentDate, installmentDueDates.Last()) < 0)
                {
                    installmentDueDates.RemoveAt(installmentDueDates.Count - 1);
                    installmentDueDates.Add(lastInstallmentDate);
                }
            }
            return installmentDueDates;
           
        }

        /// <summary>
        /// Each share is what is left divided by the shares still to make, rounded to cents, so
        /// later shares absorb earlier rounding and the shares add back to the amount to the cent.
        /// For 100.00 over 3, the first share is 33.33 and 66.67 is left for the other two. The
        /// list is returned largest first, and zero shares gives an empty list.
        /// </summary>
        private List<double> DivideAmountEqually(double leftOverInstallmentAmount, int numberOfIstallments)
        {
            List<double> dueAmounts = new List<double>();
            double currentAmountdue = leftOverInstallmentAmount;
            for (; numberOfIstallments > 0; numberOfIstallments--)
            {
                double splitBalance = Math.Round(currentAmountdue / numberOfIstallments, 2);
                dueAmounts.Add(splitBalance);
                currentAmountdue -= splitBalance;
            }
            dueAmounts.Sort();
            dueAmounts.Reverse();
            return dueAmounts;
        }
    }
}
