/*
 * Messenger message whose Value is a list of Payment objects, passed straight to the base
 * constructor.
 */
using DALSALIN.MAUI.Models;
using System.Collections.Generic;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace DALSALIN.MAUI.Messages
{
    public class PaymentsReceivedUpdate : ValueChangedMessage<List<Payment>>
    {
        public PaymentsReceivedUpdate(List<Payment> value)
        : base(value)
        {

        }
    }
}
