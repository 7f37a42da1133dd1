/*
 * String values for entitlements that are switched on or off.
 */
namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public static class EntitlementsApiConstants
	{
		public const string Enabled = "enabled";
		public const string Disabled = "disabled";
	}
}
