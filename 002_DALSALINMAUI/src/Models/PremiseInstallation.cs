/*
 * Describes a premise with its service address, type, StormModeAct text, optional reconnect fee
 * and move-in eligibility; the constructor starts Installations as an empty list, so a new
 * instance can be added to without a null check.
 */
using System;
using System.Collections.Generic;

namespace DALSALIN.MAUI.Models;

public class PremiseInstallation
{
    public PremiseInstallation()
    {
        Installations = new List<Installation>();    
    }
    
    public Int64 PremiseId { get; set; }

    public decimal? ReconnectFee { get; set; }
    public string PremiseType { get; set; }
    public string StormModeAct { get; set; }
    public bool IneligibleForMovein { get; set; }
    public AddressInfo ServiceAddress { get; set; }
    public List<Installation> Installations { get; set; }
    
}
