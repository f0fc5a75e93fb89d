namespace DALSALIN.MAUI.Enums
{
    /// <summary>
    /// Values are positions in DeliveryRegionLoad.LoadDeliveryRegionTypes, so both keep the same order.
    /// </summary>
    public enum DeliveryRegionType
    {
        UnitedStatesStandard,
        POBox,
        PMB,
        Foriegn,
        Military,
        GeneralDelivery
    }
}
