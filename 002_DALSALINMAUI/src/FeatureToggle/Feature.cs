/*
 * Holds one switchable feature: its name, a description and whether it is turned on.
 */
namespace DALSALIN.MAUI.FeatureToggle;

public class Feature
{
	public string Name { get; set; }

	public string Description { get; set; }

	public bool Enabled { get; set; }
}
