/*
 * License kinds for a key; NotSet, the zero value, is what a new KeyItem holds.
 */
namespace ObsaDex.CloudServices.Api.Apis.Activation
{
	public enum LicenseType
	{
		NotSet,
		SingleUser,
		MultiUser
	}
}
