/*
 * Defines three feature switches as shared static instances, each set to enabled here. They are
 * public fields with settable properties, so any code can read them or turn a feature off at run
 * time.
 */
namespace DALSALIN.MAUI.FeatureToggle;

public static class Features
{
	public static Feature UsageAlerts = new Feature
	{
		Name = "UsageAlerts",
		Description = "Users can receive notifications when their monthly bill exceeds a user-set threshold",
		Enabled = true
	};

	public static Feature EmailVerification = new Feature
	{
		Name = "EmailVerification",
		Description = "Instead of Security Questions, use 2-factor authentication by requiring email verification",
		Enabled = true
	};

	public static Feature BillDueReminderNotification = new Feature
	{
		Name = "BillDueReminderNotification",
		Description = "User can opt-in or out for bill due reminder notifications via notification preference settings",
		Enabled = true
	};
}
