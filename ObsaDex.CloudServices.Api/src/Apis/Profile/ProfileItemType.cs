namespace ObsaDex.CloudServices.Api.Apis.Profile
{
    /// <summary>
    /// What a profile item's raw value holds: plain text, or the JSON text of an array.
    /// </summary>
    public enum ProfileItemType
    {
        String,
        Array
    }
}
