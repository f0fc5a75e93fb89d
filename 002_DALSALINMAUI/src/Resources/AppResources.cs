namespace DALSALIN.MAUI.Resources
{
    /// <summary>
    /// The texts that XAML reads through x:Static in this namespace, served from the same
    /// resources as Resx.AppResources.
    /// </summary>
    public static class AppResources
    {
        public static string TempOffWholeHouseWaterService => Resx.AppResources.TempOffWholeHouseWaterService;

        public static string TempOffWholeHouseWaterServiceTermsConditions => Resx.AppResources.TempOffWholeHouseWaterServiceTermsConditions;
    }
}
